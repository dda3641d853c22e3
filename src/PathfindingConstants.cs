/// <summary>
/// Holds the pathfinding configuration count, 8, as a const that the compiler inlines into every
/// use.
/// </summary>
public static class PathfindingConstants
{
	public const int NUM_CONFIGURATIONS = 8;
}
