/// <summary>
/// Event wrapping a PlatformError, assigned once at construction and read-only afterwards.
/// </summary>
public class PlatformErrorEvent : GameStandardEvent
{
	public PlatformErrorEvent(PlatformError error)
    {
        this.error = error;
    }

	public PlatformError error { get; private set; }
}
