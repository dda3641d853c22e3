using CutscenePlayback;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sends either the typed reply or the player's name when the send button is released.
/// </summary>
public class SendButtonScript : MonoBehaviour
{
    public Button myButton;
    public Text inputText;
    public Text nameInputText;
    public SendButtonController sendButtonController;
    private bool isInsideButton;
    private bool isPressing;
    private Camera mCamera;
    private RectTransform buttonRectTransform;
    private void Awake()
    {
        buttonRectTransform = myButton.gameObject.GetComponent<RectTransform>();
    }
    private void OnEnable()
    {
        mCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
        // We reset the isInsideButton and isPressing values to assume that the mouse is outside the button every time we reopen this screen. 
        // Otherwise, the user will be not be able to use the button with the mouse click again if he attempt to send a first message 
        // using the mouse cursor with the RectangleContainsScreenPoint check at the beginning of this script
        isInsideButton = false;
        isPressing = false;
    }
    public void SendButtonDown()
    {
        // Presses are ignored while the button is disabled, which also holds after a send until
        // something re-enables it.
        if (!myButton.interactable)
            return;
        isPressing = true;
        GeneralAudioHolder.instance.PlayEffect("feedback_tick1");
    }
    public void SendButtonUp(bool checkMousePosition)
    {
        if (!myButton.interactable)
            return;
        isPressing = false;
        var shouldSend = true;
        if (checkMousePosition)
        {
            // A mouse release counts only if the pointer is over the button, either as tracked by
            // enter/exit or by a fresh screen-point test.
            shouldSend = isInsideButton || RectTransformUtility.RectangleContainsScreenPoint(buttonRectTransform, Input.mousePosition, mCamera);
        }
        if (shouldSend)
        {
            // Disabled before dispatch so a second release cannot send twice.
            myButton.interactable = false;
            // While name input is in process the name is sent instead of the reply, stored as the
            // Yarn variable $PlayerName, and the name field is hidden.
            if (FlowController.instance.inputNameInProcess)
            {
                EventManager.Instance.QueueEvent(new SendInputNameReleasedEvent(nameInputText.text));
                EventManager.Instance.QueueEvent(new ShowVirtualKeyboardButtonEvent(false));
                FlowController.instance.variableStorage.SetValue("$PlayerName", new Yarn.Value(nameInputText.text));
                nameInputText.transform.parent.gameObject.SetActive(false);
            }
            else
                sendButtonController.OnSendClick(inputText.text);
            GeneralAudioHolder.instance.PlayEffect("key_selector");
        }
    }

    public void SendButtonEnter()
    {
        if (!myButton.interactable)
            return;

        isInsideButton = true;
        if (isPressing)
        {
        }
    }

    public void SendButtonExit()
    {
        if (!myButton.interactable)
            return;

        isInsideButton = false;
    }
}
