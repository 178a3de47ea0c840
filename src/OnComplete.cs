/// <summary>
/// Internal callback type that receives one string result and returns nothing.
/// </summary>
internal delegate void OnComplete(string result);
