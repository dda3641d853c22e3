/// <summary>
/// Event carrying the new logged-in flag, set once in the constructor.
/// </summary>
public class LoginChangedEvent : GameStandardEvent
{
	public LoginChangedEvent(bool isLoggedIn)
    {
        this.isLoggedIn = isLoggedIn;
    }

	public bool isLoggedIn { get; private set; }
}
