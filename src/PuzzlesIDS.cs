/// <summary>
/// Puzzle ids sent in PuzzleEndEvent; the compass is the map puzzle, 13.
/// </summary>
public static class PuzzlesIDS
{
    public const int COMPASS = 13;
}
