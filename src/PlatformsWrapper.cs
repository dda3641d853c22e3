/*
 * Keeps one persistent object that chooses the platform layer (here always the Android one),
 * forwards frame updates and menu notices to it, and drives the first load of saved data.
 * Initialize starts the platform and asks the persistence wrapper for saved data.
 * OnRetrievedSavedData then marks the data as retrieved and queues UserDataRetrievedEvent. On a
 * phone it next waits for the Android permission callback; on a TV box it loads scene 1 at once.
 * Other classes reach it through the static instance, and Awake must have set platform before
 * Update runs.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using CustomAudioTest;

public class PlatformsWrapper : MonoBehaviour
{
    public static PlatformsWrapper instance;
    public IGenericPlatform platform;
    [HideInInspector] public Platform platformType;
    public Texture2D emptyCursor;

    bool isSetupDone;
    public bool isDataRetrieved = false;

    public Text permissionText;
    string permissionsLabel = "YOU NEED TO GRANT PERMISSIONS TO PLAY THE GAME";

    void Awake()
    {
        // A duplicate only steps aside when an instance is already registered: it destroys its own
        // object unless it is that instance. While instance is still null, the newest object takes
        // over even if others exist.
        if (FindObjectsOfType(typeof(PlatformsWrapper)).Length > 1 && instance != null)
        {
            if (instance != this)
            {
                Destroy(gameObject);
            }

            return;
        }

        instance = this;
        // The object survives scene loads, so instance stays valid. SetupPlatforms runs here
        // because Update calls platform every frame.
        DontDestroyOnLoad(gameObject);
        SetupPlatforms();
    }

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        platform.Update();
    }

    void OnApplicationQuit()
    {
    }


    public void DoInitialGameLoading()
    {
        Debug.LogError("DoInitialGameLoading platform.CheckUserLoggedIn() " + platform.CheckUserLoggedIn());

        PersistenceWrapper.Instance.RetrieveSavedData(OnRetrievedSavedData);
    }

    public void LoadCloudSave()
    {
        // This works only while the current persistence platform is an AndroidPersistence; for any
        // other, the cast gives null.
        AndroidPersistence androidPersistence = PersistenceWrapper.Instance.GetCurrent() as AndroidPersistence;
        androidPersistence.RetrieveSavedData(OnSavedDataFromCloud);
    }

    public void OpenCloudSave()
    {
        PersistenceWrapper.Instance.SaveToNewCloudSlot();
    }

    /// <summary>
    /// fromCloud is true only when a cloud slot replaced the local game, and only then is scene 1
    /// reloaded.
    /// </summary>
    public void OnSavedDataFromCloud(bool success, SaveData saveData, ArrayList retrieveFilenames, bool fromCloud = true)
    {
        Debug.Log(">>> OnSavedDataFromCloud fromCloud: " + fromCloud);
        if (fromCloud) { LoadInitialScene(); }
        else { }
    }

    public bool isUserLoggedIn()
    {
        return platform.CheckUserLoggedIn();
    }

    public bool IsXBOX()
    {
        return platformType == Platform.XBOX;
    }

    public bool IsSTEAM()
    {
        return platformType == Platform.STEAM;
    }

    /// <summary>
    /// On Xbox the argument is forced to false and the software cursor becomes emptyCursor. A
    /// hidden cursor is also locked; a visible one is freed.
    /// </summary>
    public void DoShowCursor(bool visible = false)
    {
        if (IsXBOX())
        {
            visible = false;
            Cursor.SetCursor(emptyCursor, Vector2.zero, CursorMode.ForceSoftware);
        }
        CursorMode mode = visible ? CursorMode.Auto : CursorMode.ForceSoftware;
        Cursor.lockState = visible ? CursorLockMode.None : CursorLockMode.Locked;
        Cursor.visible = visible;
    }

    /// <summary>
    /// Does the same bookkeeping as the start of OnRetrievedSavedData, but without the scene or
    /// permission step. newSaveData is not read.
    /// </summary>
    public void UpdateSaveData(SaveData newSaveData)
    {
        PlayerPrefsUtils.StoreFlagIsPlaying(0);

        isDataRetrieved = true;

        EventManager.Instance.QueueEvent(new UserDataRetrievedEvent());
    }

    public void OnRetrievedSavedData(bool success, SaveData saveData, ArrayList retrieveFilenames, bool fromCloud = true)
    {
        Debug.Log("[OnRetrievedSavedData] fromCloud " + fromCloud);

        PlayerPrefsUtils.StoreFlagIsPlaying(0);

        isDataRetrieved = true;

        EventManager.Instance.QueueEvent(new UserDataRetrievedEvent());

        // On a phone, scene 1 waits for the permission callback; on an Android TV box it loads
        // immediately.
        if (!DetectAndroidTV.isAndroidTV())
        {
            AskForPermissions();
            Debug.Log("Llegamos aqui? Ask for permissions!!");
        }
        else
        {
            LoadInitialScene();
            Debug.Log("O Llegamos aqui?");
        }
    }
    void AskForPermissions()
    {
        // The callback is set before Initialize, so a result reported while Initialize runs still
        // reaches OnPermissionCallback.
        DeltaDNA.Singleton<AndroidPermissions>.Instance.OnPermissionCallback = OnPermissionCallback;
        DeltaDNA.Singleton<AndroidPermissions>.Instance.Initialize();
    }
    void OnPermissionCallback()
    {
        LoadInitialScene();
    }
    IEnumerator LoadSceneAfterSeconds()
    {
        yield return new WaitForSeconds(5);
        LoadInitialScene();
    }
    public void LoadInitialScene()
    {
        Debug.Log(">>> LoadInitialScene <<<");

        UnityEngine.SceneManagement.SceneManager.LoadScene(1);
    }

    /// <summary>
    /// The action runs on the first MoveNext, not at the call, so nothing happens until the
    /// enumerator is started.
    /// </summary>
    public static IEnumerator PerformAsync(System.Action action)
    {
        action();
        yield return 0;
    }

    void SetupPlatforms()
    {
        // IsXBOX and IsSTEAM read only platformType, so it must agree with the platform object
        // created below.
        platformType = Platform.ANDROID;

        platform = new AndroidPlatform();
    }

    public void Initialize()
    {
        Debug.Log("Initialize platformType: " + platformType);
        platform.Initialize();

        instance.DoInitialGameLoading();
    }

    public void OnMenuStartedLoading()
    {
        platform.OnMenuFinishedLoading();
    }

    /// <summary>
    /// This is the contract each platform layer meets. This class calls Initialize once, Update
    /// every frame, and CheckUserLoggedIn for login checks.
    /// </summary>
    public interface IGenericPlatform
    {
        void Initialize();

        OnlineState GetOnlineState();

        bool IsVirtualKeyboardNeeded();

        bool CheckUserLoggedIn();

        void DoRequestLogin();

        void DoShowKeyboard(InputField inputField, string title = "", string subtitle = "", string defaultText = "");

        User GetCurrentUser();

        void Update();

        void OnMenuFinishedLoading();

        void Shutdown();
    }
}
