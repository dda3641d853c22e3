/*
 * Two byte-sized render modes; Overlay is zero and the default.
 */
namespace StatsMonitor
{
    public enum SMRenderMode : byte
    {
        Overlay,
        Camera
    }
}
