/*
 * Handles the buttons of an end-of-play menu. A full reset wipes persistent data and queues a
 * scene change, and a second button returns to the menu. Two more buttons open a store page and a
 * language-specific feedback form in the browser. The reset and return paths both stop music with
 * a transition and then notify the ThanksForPlayingMenu.
 */
using UnityEngine;
using I2.Loc;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class KillButtonScript : MonoBehaviour
{
    public Text myButtonText;
    public ThanksForPlayingMenu thanksForPlayingController;

    // Initialization
    void Awake()
    {
    }

    public void KillButtonDown()
    {
        // Label offsets are relative: the press moves the label down 2 units and
        // ResetFullGameButtonUp or ResetChapterButtonUp moves it up 2. The label returns to rest
        // only when each press is paired with exactly one release.
        if (myButtonText != null)
        {
            RectTransform myRect = myButtonText.rectTransform;
            myRect.localPosition = myRect.localPosition - new Vector3(0, 2.0f, 0);
        }
    }
        
    public void ResetFullGameButtonUp()
    {
        if (myButtonText != null)
        {
            RectTransform myRect = myButtonText.rectTransform;
            myRect.localPosition = myRect.localPosition + new Vector3(0, 2.0f, 0);
        }
            
        GeneralAudioHolder.instance.StopMusicWithTransition(1, 1f);
        ResetFullGame();
        thanksForPlayingController.OnItemClick();
    }

    public void BackToMenuButton()
    {
        PersistentDataController.instance.QuitPlayingCallback();
        EventManager.Instance.QueueEvent(new ChangeSceneEvent(2));
        GeneralAudioHolder.instance.StopMusicWithTransition(1, 1f);
        thanksForPlayingController.OnItemClick();
    }

    public void AddToSteamWishList()
    {
        string steamURL = "http://store.steampowered.com/app/YOUR_STEAM_APP_ID/STAY/";
        Application.OpenURL(steamURL);
    }

    public void ResetChapterButtonUp()
    {
        if (myButtonText != null)
        {
            RectTransform myRect = myButtonText.rectTransform;
            myRect.localPosition = myRect.localPosition + new Vector3(0, 2.0f, 0);
        }

        if (LocalizationController.instance)
        {
            string formLanguage;
            // The language code picks the form. Any code not listed falls back to the English
            // form, and nothing opens when no LocalizationController exists.
            switch (LocalizationController.instance.currentLanguage)
            {
                case "en":
                    formLanguage = "https://docs.google.com/forms/d/e/YOUR_FORM_ID_EN/viewform";
                    break;
                case "ja":
                    formLanguage = "https://docs.google.com/forms/d/e/YOUR_FORM_ID_JA/viewform";
                    break;
                case "ko":
                    formLanguage = "https://docs.google.com/forms/d/e/YOUR_FORM_ID_KO/viewform";
                    break;
                case "ca":
                    formLanguage = "https://docs.google.com/forms/d/e/YOUR_FORM_ID_CA/viewform";
                    break;
                case "es":
                    formLanguage = "https://docs.google.com/forms/d/e/YOUR_FORM_ID_ES/viewform";
                    break;
                default:
                    formLanguage = "https://docs.google.com/forms/d/e/YOUR_FORM_ID_EN/viewform";
                    break;
            }
            Application.OpenURL(formLanguage);
        }
    }

    public void DoUpdateButtonText()
    {
            
    }

    private void ResetFullGame()
    {
        // Data is cleared before the scene change is queued, so the change is requested only after
        // the wipe has been called.
        PersistentDataController.instance.ClearAllPersistentData();
        EventManager.Instance.QueueEvent(new ChangeSceneEvent(3));
    }

    private void ResetChapter()
    {
        DeathScript.instance.FadeInChapterSelection();
    }

}
