/// <summary>
/// Public callback that takes no arguments; any method fitting it also fits OnKnobReleased.
/// </summary>
public delegate void OnKnobPressed();
