/// <summary>
/// One tile of the mirror maze (ControllerPuzzle12): the code of each of its four walls (mirror,
/// frame, entrance, exit or a proximity hint), read by facing with GetData.
/// </summary>
public class TileData
{
	public int northWall;
	public int southWall;
	public int eastWall;
	public int westWall;

	public TileData(int north, int south, int east, int west)
	{
		northWall = north;
		southWall = south;
		eastWall = east;
		westWall = west;
	}

	/// <summary>
	/// The wall in front of a player with this facing: 1 north, 2 south, 3 east, 4 west; -1 for any
	/// other facing.
	/// </summary>
	public int GetData(int orientation)
	{
		switch (orientation)
		{
			case 1: return northWall;
			case 2: return southWall;
			case 3: return eastWall;
			case 4: return westWall;
		}
		return -1;
	}
}
