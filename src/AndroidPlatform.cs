using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The phone platform. The player signs in to the platform's social service (Social.localUser)
/// only when asked, from the menu; until then the current user is named "notlogged". The phone's
/// own keyboard opens by itself on the input fields.
/// </summary>
public class AndroidPlatform : PlatformsWrapper.IGenericPlatform
{
	public const string NOT_LOGGED_USER_NAME = "notlogged";

	private User currentUser;
	private bool isLoggedIn;
	private bool isLoginRequested;

	public AndroidPlatform()
	{
	}

	public void Initialize()
	{
		currentUser = new User();
		currentUser.name = NOT_LOGGED_USER_NAME;
		isLoggedIn = false;
	}

	public OnlineState GetOnlineState()
	{
		if (InternetConnectionStatus.instance == null)
		{
			return OnlineState.Unknown;
		}
		return InternetConnectionStatus.instance.GetConnection() ? OnlineState.Online : OnlineState.Offline;
	}

	public bool IsVirtualKeyboardNeeded()
	{
		return false;
	}

	public bool CheckUserLoggedIn()
	{
		return isLoggedIn;
	}

	/// <summary>
	/// Asks the service to sign the player in; the answer arrives later. A request already waiting
	/// is not repeated.
	/// </summary>
	public void DoRequestLogin()
	{
		if (isLoggedIn || isLoginRequested)
		{
			return;
		}

		isLoginRequested = true;
		Social.localUser.Authenticate((bool success) =>
		{
			isLoginRequested = false;
			GameCore.Log("[AndroidPlatform] Login: " + success);
			if (!success)
			{
				return;
			}

			currentUser = new User();
			int.TryParse(Social.localUser.id, out currentUser.Id);
			currentUser.name = Social.localUser.userName;
			currentUser.platformUser = Social.localUser;
			isLoggedIn = true;

			AchievementsWrapper.Instance.Initialize();
		});
	}

	public void DoShowKeyboard(InputField inputField, string title = "", string subtitle = "", string defaultText = "")
	{
	}

	public User GetCurrentUser()
	{
		if (currentUser == null)
		{
			Initialize();
		}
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
		Initialize();
	}
}
