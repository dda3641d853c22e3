/*
 * Three leg positions, Left, Center and Right, numbered zero to two.
 */
namespace Puzzle5
{
    public enum LegPosition
    {
        Left,
        Center,
        Right
    }
}
