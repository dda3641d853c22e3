/*
 * Drives a hand-built clear-data button with its own press feedback: pressing nudges the label
 * down 2 units and plays a tick. A release counts as a click only when the pointer is still over
 * the button, judged by the enter/exit flag or by a screen-space rectangle test against the main
 * camera. Clicks follow a two-step confirm held in doClean, and the confirming click wipes
 * persistent data, refreshes the time, date and start-button displays, and disables the button.
 * The button is also disabled at load when no start date is stored, and on any ClearDataEvent.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using I2.Loc;

public class ClearButtonScript : MonoBehaviour
{
    public Button myButton;
    public Image myButtonImage;
    public Text buttonText;
    public StartButtonScript startButtonScript;
    public ShowStayedTimeText stayedTimeTextScript;
    public ShowStartDate startDateTextScript;
    public ShowAwayTimeText awayTimeTextScript;
    public ShowTotalAwayTimeText totalAwayTimeTextScript;
    private bool doClean;
    private bool isInsideButton;
    private bool isPressing;
    /// <summary>
    /// The label's resting position, captured in Awake. Every press offset is applied to this value
    /// rather than to the current position, so repeated presses never make the text drift.
    /// </summary>
    private Vector3 initialButtonTextPosition;
    private Camera mCamera;
    private RectTransform buttonRectTransform;

    // Initialization
    void Awake()
    {
        
        initialButtonTextPosition = buttonText.rectTransform.localPosition;
        buttonRectTransform = gameObject.GetComponent<RectTransform>();
        buttonText.text = ScriptLocalization.Get("UI/[CLEAR_DATA]");

        if (PlayerPrefsUtils.RetrieveGameStartDate() == "Unset")
        {
            DisableButton();
        }

        EventManager.Instance.AddListener<ClearDataEvent>(OnClearDataEvent);
    }

    void OnEnable()
    {
        // Re-fetched on each enable, and the pointer flags are cleared, so a press left unfinished
        // while the object was disabled does not carry over.
        mCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
        isInsideButton = false;
        isPressing = false;
    }

    void OnDestroy()
    {
        if (EventManager.Instance != null)
        {
            EventManager.Instance.RemoveListener<ClearDataEvent>(OnClearDataEvent);
        }
    }

    public void LanguageChanged()
    {
        if (doClean)
        {
            Localize.MainTranslation = ScriptLocalization.Get("UI/[REALLY]");
        }
        else
        {
            Localize.MainTranslation = ScriptLocalization.Get("UI/[CLEAR_DATA]");
        }
    }

    private void OnClearDataEvent(ClearDataEvent e)
    {
        DisableButton();
    }

    public void ClearButtonDown()
    {
        // Once DisableButton has run, interactable stays false, so both press and release return
        // here and do nothing.
        if (!myButton.interactable)
        {
            return;
        }

        isPressing = true;

        buttonText.rectTransform.localPosition = initialButtonTextPosition;
        buttonText.rectTransform.localPosition = buttonText.rectTransform.localPosition - new Vector3(0, 2.0f, 0);
        GeneralAudioHolder.instance.PlayEffect("feedback_tick2");
    }

    public void ClearButtonUp()
    {
        if (!myButton.interactable)
        {
            return;
        }

        isPressing = false;

        buttonText.rectTransform.localPosition = initialButtonTextPosition;

        // If still inside the button, proceed
        if (isInsideButton || RectTransformUtility.RectangleContainsScreenPoint(buttonRectTransform, Input.mousePosition, mCamera))
        {
            if (!doClean)
            {
                doClean = true;
                buttonText.text = ScriptLocalization.Get("UI/[REALLY]");
            }
            else
            {
                ClearData();

                stayedTimeTextScript.DoUpdateStayedTimeText();
                startDateTextScript.DoUpdateStartDateText();
                awayTimeTextScript.DoResetAwayTimeText();
                totalAwayTimeTextScript.DoResetAwayTimeText();
                startButtonScript.DoUpdateButtonText();
                DisableButton();
            }
        }
    }

    public void ButtonEnter()
    {
        isInsideButton = true;

        // Re-entering while still held restores the pressed offset that ButtonExit removed.
        if (isPressing)
        {
            buttonText.rectTransform.localPosition = initialButtonTextPosition;
            buttonText.rectTransform.localPosition = buttonText.rectTransform.localPosition - new Vector3(0, 2.0f, 0);
        }
    }

    public void ButtonExit()
    {
        isInsideButton = false;

        buttonText.rectTransform.localPosition = initialButtonTextPosition;
    }

    private void DisableButton()
    {
        // Resetting doClean drops any pending confirmation along with the confirmation label.
        doClean = false;
        buttonText.text = ScriptLocalization.Get("UI/[CLEAR_DATA]");
        myButton.interactable = false;
        myButtonImage.color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
        buttonText.color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
    }

    private void ClearData()
    {
        PersistentDataController.instance.ClearAllPersistentData();
    }
}
