/*
 * Runs a two-step clear-data button through a shared GenericButtonScript. The first press only
 * relabels it to ask for confirmation. The second press wipes persistent data, has the time, date
 * and start displays refresh, and disables the button. It also disables itself at start when no
 * game start date is stored, and whenever a ClearDataEvent is raised.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ClearButton : MonoBehaviour
{
    public StartButton startButton;
    public ShowStayedTimeText stayedTimeTextScript;
    public ShowStartDate startDateTextScript;
    public ShowAwayTimeText awayTimeTextScript;
    public ShowTotalAwayTimeText totalAwayTimeTextScript;
    /// <summary>
    /// Confirmation flag: false means the next press only asks, true means the next press clears.
    /// LanguageChanged reads it to pick the label that matches the current step.
    /// </summary>
    private bool doClean;
    private GenericButtonScript genericButton;

    // Initialization
    void Start()
    {
        genericButton = GetComponent<GenericButtonScript>();

        genericButton.SetButtonText(I2.Loc.ScriptLocalization.Get("UI/[CLEAR_DATA]"));

        if (PlayerPrefsUtils.RetrieveGameStartDate() == "Unset")
        {
            genericButton.DisableButton();
        }

        EventManager.Instance.AddListener<ClearDataEvent>(OnClearDataEvent);
    }

    void OnDestroy()
    {
        // The null check skips unregistering when no event manager instance exists at destroy
        // time.
        if (EventManager.Instance != null)
        {
            EventManager.Instance.RemoveListener<ClearDataEvent>(OnClearDataEvent);
        }
    }

    public void LanguageChanged()
    {
        if (doClean)
        {
            I2.Loc.Localize.MainTranslation = I2.Loc.ScriptLocalization.Get("UI/[REALLY]");
        }
        else
        {
            I2.Loc.Localize.MainTranslation = I2.Loc.ScriptLocalization.Get("UI/[CLEAR_DATA]");
        }
    }

    public void DoClearButton()
    {
        if (!doClean)
        {
            doClean = true;
            genericButton.SetButtonText(I2.Loc.ScriptLocalization.Get("UI/[REALLY]"));
        }
        else
        {
            // Clearing runs before the refresh calls, so each display is updated after the stored
            // data has been removed.
            ClearData();

            stayedTimeTextScript.DoUpdateStayedTimeText();
            startDateTextScript.DoUpdateStartDateText();
            awayTimeTextScript.DoResetAwayTimeText();
            totalAwayTimeTextScript.DoResetAwayTimeText();
            startButton.DoUpdateButtonText();
            genericButton.DisableButton();
            genericButton.SetButtonText(I2.Loc.ScriptLocalization.Get("UI/[CLEAR_DATA]"));
        }
    }

    private void ClearData()
    {
        PersistentDataController.instance.ClearAllPersistentData();
    }

    private void OnClearDataEvent(ClearDataEvent e)
    {
        genericButton.DisableButton();
    }
}
