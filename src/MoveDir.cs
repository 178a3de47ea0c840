/// <summary>
/// Moving direction of the Hero
/// None will stop the hero from moving
/// </summary>
public enum MoveDir
{
	Left,
	Right,
	Up,
	Down,
	/// <summary>
	/// None is 4, so default(MoveDir) is Left, not None.
	/// </summary>
	None
}
