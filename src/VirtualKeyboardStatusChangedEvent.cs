/// <summary>
/// Event carrying whether the virtual keyboard is now opened or closed.
/// </summary>
public class VirtualKeyboardStatusChangedEvent : GameStandardEvent 
{
	public VirtualKeyboardStatusChangedEvent(bool opened)
    {
        this.opened = opened;
    }

    public bool opened { get; private set; }
}
