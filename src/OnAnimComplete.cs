/// <summary>
/// Callback type that takes no arguments, returns nothing, and is visible only inside its assembly.
/// </summary>
internal delegate void OnAnimComplete();
