/// <summary>
/// Call back when enemy complete a move
/// </summary>
public delegate void DoneMove();
