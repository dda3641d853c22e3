/*
 * Fades a warning image in and out on show and hide chat-control events, and turns its object on
 * or off on certain scene events. isTweening lets one fade run at a time. An event that arrives
 * mid-fade is dropped, and the flag clears when that fade's OnComplete fires. The object persists
 * across scenes, so OnDestroy removes all three listeners.
 */
using System.Runtime.CompilerServices;
using DG.Tweening;
using DG.Tweening.Core;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class WarningChatController : MonoBehaviour
{
    public Image imageWarning;
    bool isPreviouslyAllowed;
    public bool isShown;
    bool isTweening;
    private float SPEED = 0.5f;

    void Awake()
    {
        DontDestroyOnLoad(this);
        imageWarning.enabled = false;
        isTweening = false;
        EventManager.Instance.AddListener<XboxShowChatControls>(OnXboxShowChatControlsEvent);
        EventManager.Instance.AddListener<XboxHideChatControlsEvent>(OnXboxHideChatControlsEvent);
        EventManager.Instance.AddListener<SceneEvent>(OnSceneEvent);
    }

    void OnDestroy()
    {
        if (EventManager.Instance != null)
        {
            EventManager.Instance.RemoveListener<XboxShowChatControls>(OnXboxShowChatControlsEvent);
            EventManager.Instance.RemoveListener<XboxHideChatControlsEvent>(OnXboxHideChatControlsEvent);
            EventManager.Instance.RemoveListener<SceneEvent>(OnSceneEvent);
        }
    }

    void OnSceneEvent(SceneEvent e)
    {
        // Only scene events with id 6 matter. Type 3 deactivates the image's object, type 0
        // activates it, and other types change nothing.
        if (e.id == 6)
        {
            if (e.type == 3)
            {
                imageWarning.gameObject.SetActive(false);
            }
            else if (e.type == 0)
            {
                imageWarning.gameObject.SetActive(true);
            }
        }
    }

    void OnXboxHideChatControlsEvent(XboxHideChatControlsEvent e)
    {
        // A hide request during any fade is ignored, not queued.
        if (isTweening)
        {
            return;
        }

        isTweening = true;

        DoHide();
    }

    void OnXboxShowChatControlsEvent(XboxShowChatControls e)
    {
        if (isTweening)
        {
            return;
        }

        isTweening = true;
        isPreviouslyAllowed = true;
        DoShow();
    }

    public void DoShow()
    {
        isShown = true;
        imageWarning.enabled = true;
        imageWarning.DOFade(1, SPEED).OnComplete(OnCompleteShow);
    }

    void OnCompleteShow()
    {
        isTweening = false;
    }

    public void DoHide()
    {
        isShown = false;
        // The image stays enabled until the fade-out completes, so it keeps drawing while it
        // fades.
        imageWarning.DOFade(0, SPEED).OnComplete(onCompleteHide);
    }

    void onCompleteHide()
    {
        imageWarning.enabled = false;
        isTweening = false;
    }

    public void OnClickOnWarning()
    {
    }
}
