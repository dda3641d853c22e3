/// <summary>
/// Event carrying whether an internet connection is present, fixed at construction.
/// </summary>
public class InternetConnectionStatusEvent : GameStandardEvent 
{
	public InternetConnectionStatusEvent(bool hasConnection)
    {
        this.hasConnection = hasConnection;
    }

    public bool hasConnection { get; private set; }
}
