/*
 * Fallback platform with no online services: the online state is Unknown, no virtual keyboard is
 * needed, and the login check always succeeds by creating a fresh User.
 */
using UnityEngine.UI;
using AlteNia;

public class GenericPlatform : PlatformsWrapper.IGenericPlatform
{
    private User currentUser;
    
    public GenericPlatform()
    {
    }

    public void Initialize()
    {
        // Clears any user, so GetCurrentUser returns null until CheckUserLoggedIn runs.
        currentUser = null;
    }

    public OnlineState GetOnlineState()
    {
        return OnlineState.Unknown;
    }

    public bool IsVirtualKeyboardNeeded()
    {
        return false;
    }

    public bool CheckUserLoggedIn()
    {
        // Each call replaces the stored user with a new User instance.
        currentUser = new User();

        return true;
    }

    public void DoRequestLogin()
    {
    }

    public void DoShowKeyboard(InputField inputField, string title = "", string subtitle = "", string defaultText = "")
    {
    }

    public User GetCurrentUser()
    {
        return currentUser;
    }

    public void Update()
    {
    }

    public void OnMenuFinishedLoading()
    {
    }

    public void Shutdown()
    {
    }
}
