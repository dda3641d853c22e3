/*
 * Hand-built language button: a press nudges the label down 2 units and plays a tick, and a
 * release still over the button saves languageToUse through LocalizationController. Press state is
 * tracked with isPressing and isInsideButton, and both are reset on each enable.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class LanguageButtonScript : MonoBehaviour
{
    public Button myButton;
    public Image myButtonImage;
    public Text buttonText;
    public string languageToUse;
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
    }

    void OnEnable()
    {
        mCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
        isInsideButton = false;
        isPressing = false;
    }

    public void LanguageButtonDown()
    {
        if (!myButton.interactable)
        {
            return;
        }

        isPressing = true;

        // Resetting to the saved position before subtracting keeps the offset at exactly 2 units,
        // however many down events arrive.
        buttonText.rectTransform.localPosition = initialButtonTextPosition;
        buttonText.rectTransform.localPosition = buttonText.rectTransform.localPosition - new Vector3(0, 2.0f, 0);
        GeneralAudioHolder.instance.PlayEffect("feedback_tick2");
    }

    public void LanguageButtonUp()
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
            UseLanguage();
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

        // Leaving always restores the label; ButtonEnter puts the offset back only while the
        // button is still pressed.
        buttonText.rectTransform.localPosition = initialButtonTextPosition;
    }

    private void UseLanguage()
    {
        LocalizationController.instance.SaveLanguage(languageToUse);
    }
}
