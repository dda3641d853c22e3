/*
 * Six byte-sized anchors: the upper row runs left to right, then the lower row runs right to left.
 */
namespace StatsMonitor
{
    public enum SMAlignment : byte
    {
        UpperLeft,
        UpperCenter,
        UpperRight,
        LowerRight,
        LowerCenter,
        LowerLeft
    }
}
