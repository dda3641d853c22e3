/// <summary>
/// Event telling listeners whether the virtual keyboard button should be shown.
/// </summary>
public class ShowVirtualKeyboardButtonEvent : GameStandardEvent
{
	public ShowVirtualKeyboardButtonEvent(bool show)
    {
        this.show = show;
    }

    public bool show { get; private set; }
}
