/// <summary>
/// Payload-free event whose type alone marks the end of a zoom update.
/// </summary>
public class ZoomUpdateEndedEvent : GameStandardEvent
{
}
