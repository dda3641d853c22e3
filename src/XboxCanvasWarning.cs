using System.Collections;
using ConsoleUtils;
using DG.Tweening;
using UnityAOT;
using UnityEngine;
using UnityEngine.UI;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;
using I2.Loc;

/// <summary>
/// Overlay that shows one warning at a time, by priority: missing controller first, then no
/// internet, then a save or load error.
/// </summary>
public class XboxCanvasWarning : MonoBehaviour
{
    public CanvasGroup holder;
    public Text textField;
    bool showingWarning;
    /// <summary>
    /// gamepadOk and internetOk start false, so the first UpdateWarningMessage shows the controller
    /// warning until a connected gamepad is reported.
    /// </summary>
    bool gamepadOk;
    bool internetOk;

#if UNITY_XBOXONE
    XboxPlatform xboxPlatform;
#endif
    public float SPEED = 0.5f;

    PlatformError platformError = PlatformError.None;

    void Awake()
    {
    }


    void OnOnlineStateChanged(ConsoleUtils.XboxOneOnlineState state)
    {
        OnlineState onlineState = CreateOnlineState(state);
        OnOnlineStateChangedEvent(new OnlineStateChangedEvent(onlineState));
    }

    OnlineState CreateOnlineState(ConsoleUtils.XboxOneOnlineState xboxOneOnlineState)
    {
        // Any state other than Offline or Online maps to Unknown, which OnOnlineStateChangedEvent
        // treats as not online.
        OnlineState onlineState = OnlineState.Unknown;
        switch (xboxOneOnlineState)
        {
            case ConsoleUtils.XboxOneOnlineState.XboxOneOnlineState_ConnectedOffline:
                onlineState = OnlineState.Offline;
                break;
            case ConsoleUtils.XboxOneOnlineState.XboxOneOnlineState_ConnectedOnline:
                onlineState = OnlineState.Online;
                break;
        }
        return onlineState;
    }

    private void OnDestroy()
    {

    }

    public void ShowAndroidMessage()
    {
        textField.text = "PLEASE, RESTART AND GRANT PERMISSIONS TO USE THE GAME";
        ShowWarningMessage(true);
    }

    /// <summary>
    /// Synchronized makes calls on this instance run one at a time, so the text and fade state are
    /// updated together.
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)]
    void UpdateWarningMessage()
    {
        if (!gamepadOk)
        {
            textField.text = ScriptLocalization.Get("UI/[WARNING_CONTROLLER]");
            ShowWarningMessage(true);
        }
        else if (!internetOk)
        {
            textField.text = ScriptLocalization.Get("UI/[WARNING_INTERNET]");
            ShowWarningMessage(true);
        }
        else if (platformError != PlatformError.None)
        {
            if (platformError == PlatformError.ErrorPersistingDataNotOnline)
            {
                textField.text = ScriptLocalization.Get("UI/[WARNING_SAVING_DATA]");
                ShowWarningMessage(true);
            }
            else if (platformError == PlatformError.ErrorRetrievingDataNotOnline)
            {
                textField.text = ScriptLocalization.Get("UI/[WARNING_RETRIEVING_DATA]");
                ShowWarningMessage(true);
            }
            else
            {
                // Platform errors other than the two not-online ones hide the overlay instead of
                // showing text.
                ShowWarningMessage(false);
            }
        }
        else
        {
            ShowWarningMessage(false);
        }
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    void ShowWarningMessage(bool show)
    {
        // showingWarning makes repeated show or hide calls no-ops, so a fade starts only when the
        // state changes.
        if (show && !showingWarning)
        {
            // Only the fade-in calls OnFadeComplete, which may send the player back to scene 2.
            holder.DOFade(1, SPEED).OnComplete(OnFadeComplete);
            holder.blocksRaycasts = true;
            showingWarning = true;
        }
        else if (!show && showingWarning)
        {
            holder.DOKill();
            holder.DOFade(0, SPEED);
            holder.blocksRaycasts = false;
            showingWarning = false;
        }
    }

    void OnPlatformErrorEvent(PlatformErrorEvent e)
    {
        platformError = e.error;
        UpdateWarningMessage();
    }

    void OnOnlineStateChangedEvent(OnlineStateChangedEvent e)
    {
        if (e.state == OnlineState.Online)
        {
            internetOk = true;
            // Coming back online clears only the two not-online save and load errors; any other
            // error stays.
            if (platformError == PlatformError.ErrorPersistingDataNotOnline || platformError == PlatformError.ErrorRetrievingDataNotOnline)
            {
                platformError = PlatformError.None;
            }
        }
        else if (e.state != OnlineState.Online)
        {
            internetOk = false;
        }

        UpdateWarningMessage();
    }

    void OnGamepadStateChange(uint ctrlIndex, bool isConnected)
    {
        if (!isConnected)
        {
            gamepadOk = false;
        }
        else
        {
            gamepadOk = true;
        }

        UpdateWarningMessage();
    }

    void OnFadeComplete()
    {
        if (FadeController.instance != null)
        {
            int actualScene = FadeController.instance.GetCurrentScene();
            bool isLoadingScene = FadeController.instance.isLoading;

            // The scene indices listed here keep the player where they are. At any other index
            // above 2 the player is disconnected, and indices 0 to 2 are left alone.
            switch (actualScene)
            {
                case 13:
                case 14:
                case 15:
                case 17:
                case 18:
                case 19:
                case 20:
                case 21:
                case 22:
                case 23:
                case 24:
                case 25:
                case 26:
                case 27:
                    break;
                default:
                    if (actualScene > 2)
                    {
                        // At scene 3 or 4, or while a load is running, the disconnect waits for
                        // the scene to change and loading to end.
                        if (actualScene == 3 || actualScene == 4)
                        {
                            StartCoroutine(WaitForLoadedSceneAndDisconnect());
                        }
                        else if (!isLoadingScene)
                        {
                            DoDisconnect();
                        }
                        else
                        {
                            StartCoroutine(WaitForLoadedSceneAndDisconnect());
                        }
                    }
                    break;
            }
        }
    }

    IEnumerator WaitForLoadedSceneAndDisconnect()
    {
        // Polls once per frame: first until the scene leaves 3 and 4, then until loading has
        // finished.
        while (FadeController.instance.GetCurrentScene() == 3 || FadeController.instance.GetCurrentScene() == 4)
        {
            yield return null;
        }

        while (FadeController.instance.isLoading)
        {
            yield return null;
        }

        DoDisconnect();

    }

    /// <summary>
    /// Steps run in order: end the play session, queue the change to scene 2, then fade out the
    /// music over 1 second.
    /// </summary>
    void DoDisconnect()
    {
        PersistentDataController.instance.QuitPlayingCallback();
        EventManager.Instance.QueueEvent(new ChangeSceneEvent(2));

        GeneralAudioHolder.instance.StopMusicWithTransition(1, 1f);
    }
}
