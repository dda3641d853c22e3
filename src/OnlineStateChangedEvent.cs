/// <summary>
/// Event carrying an OnlineState value that is read-only after construction.
/// </summary>
public class OnlineStateChangedEvent : GameStandardEvent 
{
	public OnlineStateChangedEvent(OnlineState state)
    {
        this.state = state;
    }

    public OnlineState state { get; private set; }
}
