/// <summary>
/// Event carrying whether the view is now zoomed in, set at construction.
/// </summary>
public class ZoomChangedEvent : GameStandardEvent 
{
    public ZoomChangedEvent(bool isZoomedIn)
    {
        this.isZoomedIn = isZoomedIn;
    }

    public bool isZoomedIn { get; private set; }
}
