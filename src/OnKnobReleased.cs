/// <summary>
/// Public callback with the same empty signature as OnKnobPressed and DoneMove.
/// </summary>
public delegate void OnKnobReleased();
