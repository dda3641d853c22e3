#define condition
using System;
using System.Collections.Generic;
using InControl;
using UnityEngine;
using Users;
using TextSystems;
using UnityEngine.Assertions;
using UnityEngine.UI;
using UnityAOT;
using ConsoleUtils;
using UnityPlugin;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;
using System.Threading;
 
#if UNITY_XBOXONE
// XboX One Part
public class XboxPlatform : PlatformsWrapper.IGenericPlatform{
	//Texture
	public Texture2D gamerPic;
	public Rect picRect;
	public Sprite gamerpicSprite;
	public Texture gamerpicTexture;
	public bool gamerPicLoaded = false;
	
	public static string SERVICE_CONFIG_ID = "00000000-0000-0000-0000-000000000000";
  	public static string PRESENCE_KEY_CONNECTING = "connecting";
 

	private User currentUser = null;
    private InputField inputField = null;
    private Users.Picture.Size picSize;
    private IntPtr usersRenderThreadCallback;
    private int retryGetUserPic = 0;
    private bool onSuspensionActive = false;
    

    #region Interface
    public XboxPlatform(){}


	 public void Initialize(){
 	}
 	
	public void OnMenuFinishedLoading(){
		if (onSuspensionActive == true)
		{
			onSuspensionActive = false;
			ReadyToSuspend();
		}
	}

    public OnlineState GetOnlineState()
    {
        XboxOneOnlineState onlineState = ConsoleUtilsManager.GetOnlineState();
        return CreateOnlineState(onlineState);
    }
    
    public bool IsVirtualKeyboardNeeded(){
    	return true;
    }
    
    public bool CheckUserLoggedIn()
    {
		String s = (currentUser == null ? "null" : currentUser.name);
        return (currentUser != null);
    }


    public void DoRequestLogin()
    {
        Users.UsersManager.RequestSignIn(AccountPickerOptions.AllowGuests, ulong.MaxValue);
    }

    public void DoShowKeyboard(InputField inputField, string title = "", string subtitle = "", string defaultText = "")
    {
        this.inputField = inputField;
        TextSystemsManager.VirtualKeyboardGetTextAsync(defaultText, title, subtitle, 0);
        EventManager.Instance.QueueEvent(new VirtualKeyboardStatusChangedEvent(true));
    }

    public User GetCurrentUser()
    {
        return currentUser;
    }
 	public void Update(){
 	
 	}

	private void ReadyToSuspend(){
	}

 	public void Shutdown(){
 	}
 	#endregion

   	private void GetUserStats(){
       StatsWrapper.Instance.GetUserStats();
    }


	private void ResetUserPic()
	{
		gamerPicLoaded = false;
		picSize = Users.Picture.Size.Medium;
		int dimension = (int) Users.Picture.GetDimension(picSize);
		gamerPic = new Texture2D(dimension, dimension, TextureFormat.BGRA32, false);
		picRect = new Rect(0, 0,dimension,dimension);			
	}
 
	#region Xbox functions
    private void OnOnlineStateChanged(XboxOneOnlineState state)
    {
        OnlineState online = CreateOnlineState(state);
        EventManager.Instance.QueueEvent(new OnlineStateChangedEvent(online));

        if(online == OnlineState.Online && currentUser == null)
        {
            DoRequestLogin();
        }
    }

    private void OnGamepadStateChange(uint ctrlIndex, bool isConnected)
    {

    }

    private void UsersManager_OnRenderThreadEventRequestRequired(int eventId)
    {
        GL.IssuePluginEvent(usersRenderThreadCallback, eventId);
    }


    private void OnVirtualKeyboardInput(AsyncStatus result, int resultCode, string resultData)
    {
        	bool cancelled = true;
        	string text = string.Empty;
        	if (result == AsyncStatus.Completed) {
           		cancelled = false;
           		text = resultData;
        	}
        	
       		EventManager.Instance.QueueEvent(new VirtualKeyboardEnterTextEvent(inputField, cancelled, text));
	       	EventManager.Instance.QueueEvent(new VirtualKeyboardStatusChangedEvent(false));
	}

    private void OnAppCurrentUserChanged()
    {
    	
    }
    private void OnUserSignIn(int userId)
    {
        DoLoginUser(userId);
        
        List<Users.User> userList = UsersManager.Users;
        for (int i = 0; i < userList.Count; ++i)
        {
        	Users.User user = userList[i];
        }
    }

    private void OnUserSignInComplete(int resultType, int userId)
    {
        DoLoginUser(userId);
        
        List<Users.User> userList = UsersManager.Users;
        for (int i = 0; i < userList.Count; ++i)
        {
        	Users.User user = userList[i];
        }
    }
    
    [MethodImpl(MethodImplOptions.Synchronized)]
    private void DoLoginUser(int userId)
    {
		if (currentUser != null && currentUser.Id == userId)
			return;
		
		if (userId == (-1))
		{
			DoRequestLogin();
			return;
		}
		try{
		Users.User xboxUser = Users.UsersManager.FindUserById(userId);
        UserLoggedIn(xboxUser);
		}
         catch(Exception)
        {
        }
        
        PlatformsWrapper.instance.DoInitialGameLoading();
     }
    
    private void UserLoggedIn(Users.User xboxUser)
    {
        currentUser = CreateUser(xboxUser);
        retryGetUserPic = 0;
        GetUserPic();
        SetPresence(PRESENCE_KEY_CONNECTING);
        GetUserStats();

		AchievementsWrapper.Instance.Initialize();	   
    }
    

	public void SetPresence(string presenceKey)
	{
		if (currentUser == null)
		{
			return;
		}

		string[] presenceTokens = null;
		PresenceData presenceData = PresenceService.CreatePresenceData(ConsoleUtilsManager.PrimaryServiceConfigId(), presenceKey, presenceTokens);
		PresenceService.SetPresenceAsync(currentUser.Id, true, presenceData, OnPresenceDataSet);
	}

	private void OnPresenceDataSet(AsyncStatus result, ActionAsyncOp op)
	{
		if (result != AsyncStatus.Completed)
		{
		}
	}
 
    
    private void GetUserPic(){
    	if (gamerPic == null)
    		ResetUserPic();
    	gamerPicLoaded = false;
		Users.User xboxUser = Users.UsersManager.FindUserById(currentUser.Id);
		bool result = Users.UsersManager.GetGamerPictureAsync(xboxUser.Index,(int) picSize, gamerPic.GetNativeTexturePtr(), (uint hresult, IntPtr texture, int id) =>
		{
			if(hresult>0 && retryGetUserPic<3)
			{
				RetryGetUserPic();
			}
			else if(hresult == 0)
				gamerPicLoaded = true;
		});
    }
	private void RetryGetUserPic(){
		retryGetUserPic++;
		System.Threading.Thread.Sleep(5000);
		GetUserPic();
	}
    

    private void OnUserSignOutStarted(int id, IntPtr deferral)
    {
    	int currentId;
    	currentId = currentUser == null ? -1 : currentUser.Id;
        if (currentUser != null && currentUser.Id == id)
        {
            OnCurrentUserLoggedOut(false);
        }
        else
        {
        }
    }

    private void OnUserSignOut(int id)
    {
    	int currentId;
    	currentId = currentUser == null ? -1 : currentUser.Id;
    }

    private void OnUsersChanged(int id, bool wasAdded)
    {
        if (currentUser != null && currentUser.Id == id)
        {
            bool alreadyLoggedOut = true;
            OnCurrentUserLoggedOut(alreadyLoggedOut);
        }
    }

    private void OnCurrentUserLoggedOut(bool alreadyLoggedOut)
    {
		StatsWrapper.Instance.OnCurrentUserLoggedOut(currentUser.Id);
        ResetUserPic();
        if (!alreadyLoggedOut)
        {
            PersistentDataController.instance.SafeQuit();
        }

		PersistenceWrapper.Instance.ResetStorage();
        currentUser = null;
		EventManager.Instance.QueueEvent(new ChangeSceneEvent(0));
		GeneralAudioHolder.instance.StopMusicWithTransition(1,1.0f);
    }
  #endregion
    private User CreateUser(Users.User xboxUser)
    {
        User user = new User();
        user.Id = xboxUser.Id;
        user.name = xboxUser.GameDisplayName;
        user.platformUser = xboxUser;
        return user;
    }

    private OnlineState CreateOnlineState(XboxOneOnlineState xboxOneOnlineState)
    {
        OnlineState onlineState = OnlineState.Unknown;
        switch (xboxOneOnlineState)
        {
            case XboxOneOnlineState.XboxOneOnlineState_ConnectedOffline: 
                onlineState = OnlineState.Offline;
                break;
            case XboxOneOnlineState.XboxOneOnlineState_ConnectedOnline: 
                onlineState = OnlineState.Online;
                break;
        }
        return onlineState;
    }    
}
#endif
