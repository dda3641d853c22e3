/*
 * Sets up the start button on a GenericButtonScript. When TimeController reports internet time, it
 * shows Start if no game start date is stored and Continue otherwise; without internet time it
 * disables the button. Pressing turns off interaction and asks MenuFader to fade out and start the
 * game.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class StartButton : MonoBehaviour
{
    public MenuFader menuFaderScript;

    void Start()
    {
        DoUpdateButtonText();
    }

    public void FadeOutMenu()
    {
        GetComponent<GenericButtonScript>().SetInteractable(false);

        menuFaderScript.DoFadeOutMenu();
    }

    public void LanguageChanged()
    {
        // When offline, no translation is assigned, so the disabled state set by
        // DoUpdateButtonText is left unlabeled by a language change.
        if (TimeController.instance.internetTimeAvailable)
        {
            if (PlayerPrefsUtils.RetrieveGameStartDate() == "Unset")
            {
                I2.Loc.Localize.MainTranslation = I2.Loc.ScriptLocalization.Get("UI/[START]");
            }
            else
            {
                I2.Loc.Localize.MainTranslation = I2.Loc.ScriptLocalization.Get("UI/[CONTINUE]");
            }
        }
    }

    public void DoUpdateButtonText()
    {
        if (TimeController.instance.internetTimeAvailable)
        {
            if (PlayerPrefsUtils.RetrieveGameStartDate() == "Unset")
            {
                GetComponent<GenericButtonScript>().SetButtonText(I2.Loc.ScriptLocalization.Get("UI/[START]"));
            }
            else
            {
                GetComponent<GenericButtonScript>().SetButtonText(I2.Loc.ScriptLocalization.Get("UI/[CONTINUE]"));
            }
        }
        else
        {
            GetComponent<GenericButtonScript>().DisableButton();
        }
    }
}
