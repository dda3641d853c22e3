/*
 * Hand-built start button that labels itself Start or Continue depending on whether a game start
 * date is stored. When TimeController has no internet time, it instead shows a dimmed,
 * non-interactable Offline label. Pressing nudges the label down 2 units and plays a tick. A
 * release still over the button, judged by the enter flag or a rectangle hit test through the main
 * camera, locks the button and asks MenuFader to fade out and start the game.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class StartButtonScript : MonoBehaviour
{
	public Button myButton;
	public Image myButtonImage;
	public Text buttonText;
    public MenuFader menuFaderScript;
    private bool isInsideButton;
    private bool isPressing;
    private Vector3 initialButtonTextPosition;
    private Camera mCamera;
    private RectTransform buttonRectTransform;

    // Initialization
    void Awake()
    {
        initialButtonTextPosition = buttonText.rectTransform.localPosition;
        buttonRectTransform = gameObject.GetComponent<RectTransform>();

        // TimeController.instance must exist by this Awake, since the label depends on its
        // internet-time flag.
        DoUpdateButtonText();
    }

    void OnEnable()
    {
        mCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
        isInsideButton = false;
        isPressing = false;
    }

    public void StartButtonDown()
    {
        if (!myButton.interactable)
        {
            return;
        }

        isPressing = true;

        // Reset before subtracting, so the offset stays at 2 units even if down events repeat.
        buttonText.rectTransform.localPosition = initialButtonTextPosition;
        buttonText.rectTransform.localPosition = buttonText.rectTransform.localPosition - new Vector3(0, 2.0f, 0);
        GeneralAudioHolder.instance.PlayEffect("feedback_tick2");
    }

    public void StartButtonUp()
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
            // Turning interactable off first makes later down and up events return early, so the
            // fade and game start are requested once.
            myButton.interactable = false;
            FadeOutMenu();
        }
    }

    public void ButtonEnter()
    {
        isInsideButton = true;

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

    public void DoUpdateButtonText()
    {
        if (TimeController.instance.internetTimeAvailable)
        {
            if (PlayerPrefsUtils.RetrieveGameStartDate() == "Unset")
            {
                buttonText.text = I2.Loc.ScriptLocalization.Get("UI/[START]");
            }
            else
            {
                buttonText.text = I2.Loc.ScriptLocalization.Get("UI/[CONTINUE]");
            }
        }
        else
        {
            // Offline takes priority over the stored start date, and the Offline label is not
            // passed through localization.
            DisableButton();
        }
    }

    public void LanguageChanged()
    {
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

    private void DisableButton()
    {
        buttonText.text = "Offline";
        myButton.interactable = false;
        // Half alpha on both the image and the text marks the button as disabled.
        myButtonImage.color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
        buttonText.color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
    }

    private void FadeOutMenu()
    {
        menuFaderScript.DoFadeOutMenu();
    }
}
