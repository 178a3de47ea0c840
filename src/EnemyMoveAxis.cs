/// <summary>
/// Enemy only move on X or Y axis
/// </summary>
public enum EnemyMoveAxis
{
    /// <summary>
    /// x is 0 and y is 1; integer casts depend on this order.
    /// </summary>
    x,
    y
}
