/*
 * Debug button with hand-built press feedback. On a release that is still over the button, it
 * shifts the stored last-session end date back by hoursToAdd hours and has TimeController
 * recompute the time away. Pressing nudges the label down 2 units and plays a tick, and leaving
 * the button or releasing it restores the label.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class DebugTimeButtonScript : MonoBehaviour
{
    public Button myButton;
    public Image myButtonImage;
    public Text buttonText;
    public int hoursToAdd;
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

    public void TimeButtonDown()
    {
        if (!myButton.interactable)
        {
            return;
        }

        isPressing = true;

        buttonText.rectTransform.localPosition = initialButtonTextPosition;
        buttonText.rectTransform.localPosition = buttonText.rectTransform.localPosition - new Vector3(0, 2.0f, 0);
        GeneralAudioHolder.instance.PlayEffect("feedback_tick2");
    }

    public void TimeButtonUp()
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
            ForceAddTime();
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

    private void ForceAddTime()
    {
        string lastSessionEndDateString = PlayerPrefsUtils.RetrieveLastSessionEndDate();

        if (lastSessionEndDateString != "Unset")
        {
            // The stored string holds a DateTime in ToBinary form, so it is parsed as a 64-bit
            // integer and rebuilt with FromBinary. ToInt64 throws on text that is not a number.
            long millisecondsTime = System.Convert.ToInt64(lastSessionEndDateString);
            DateTime lastSessionEndDateTime = DateTime.FromBinary(millisecondsTime);
            // Subtracting makes the last session appear to have ended earlier: with hoursToAdd of
            // 5, an end time of 18:00 becomes 13:00.
            lastSessionEndDateTime = lastSessionEndDateTime.AddHours(-(double)hoursToAdd);
            PlayerPrefsUtils.StoreLastSessionEndDate(lastSessionEndDateTime.ToBinary().ToString());

            TimeController.instance.InitializeTimeAway();
        }
    }
}
