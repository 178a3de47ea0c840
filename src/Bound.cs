/// <summary>
/// Represent the border of the grid
/// </summary>
public enum Bound
{
	/// <summary>
	/// Values are 0 to 3 in declared order; reordering changes integer casts.
	/// </summary>
	NegativeX,
	PositiveX,
	NegativeY,
	PositiveY
}
