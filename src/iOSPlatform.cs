/*
 * iOS platform adapter: the online state is Unknown, no virtual keyboard is needed, and login
 * checks always succeed with a new User. Achievements are initialized in Initialize but
 * authenticated only when the menu finishes loading.
 */
using UnityEngine.UI;
using AlteNia;

public class iOSPlatform : PlatformsWrapper.IGenericPlatform
{
    private User currentUser;

    public iOSPlatform()
	{
	}

    public void Initialize()
    {
        currentUser = null;

		AchievementsWrapper.Instance.Initialize();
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
        // Replaces the stored user on every call; before the first call GetCurrentUser returns
        // null.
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
        AchievementsWrapper.Instance.Authenticate();
    }

    public void Shutdown()
    {
    }
}
