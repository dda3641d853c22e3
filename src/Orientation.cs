/// <summary>
/// The maze player's facing: 1 north, 2 south, 3 east, 4 west (north is row 0, east is the next
/// column), turned a quarter to the right or to the left.
/// </summary>
public class Orientation
{
	public int currentOrientation = 1;

	// Indexed by facing; slot 0 is unused.
	static readonly int[] toRight = { 0, 3, 4, 2, 1 };
	static readonly int[] toLeft = { 0, 4, 3, 1, 2 };
	static readonly int[] toBack = { 0, 2, 1, 4, 3 };
	static readonly string[] names = { "", "NORTH", "SOUTH", "EAST", "WEST" };

	public int GetBackOrientation()
	{
		return toBack[currentOrientation];
	}

	public string GetOrientationName()
	{
		return names[currentOrientation];
	}

	/// <summary>
	/// direction 1 turns right (north to east), any other value turns left (north to west).
	/// </summary>
	public void ChangeOrientation(int direction)
	{
		currentOrientation = direction == 1 ? toRight[currentOrientation] : toLeft[currentOrientation];
	}
}
