using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Enables the send button once a typed name is valid or a sentence has finished, and reveals the
/// sent name or answer after the hide fade plus a short offset.
/// </summary>
public class SendButtonController : MonoBehaviour
{
    public Button myButton;

    /// <summary>
    /// Decides what a click sends: a forced send while writing is still going, a normal send once
    /// it ends.
    /// </summary>
    bool isSentenceFinished;

    public float K_FADE_DURATION = 0.3f;
    float K_WAIT_AFTER_ANSWER_OFFSET = 0.05f;

    void Awake()
    {
        // We listen for the input name changes to show the send button
        EventManager.Instance.AddListener<InputNameUpdateEvent>(OnNameInputUpdate);
        // Each listener added here has a matching removal in OnDestroy; keep the two lists in
        // step.
        EventManager.Instance.AddListener<SendInputNameReleasedEvent>(OnSendInputNameReleased);
        EventManager.Instance.AddListener<SendReleasedEvent>(OnSendReleased);
        // We listen for the sentence changes to show the send button. Not all sentence updates are considered, only the ones that are considered the end of the sentence
        EventManager.Instance.AddListener<SentenceUpdateEvent>(OnSentenceUpdate);
        // If the text displayed is not immediate, the sentence is marked as not finished
        EventManager.Instance.AddListener<ShowFeedbackTextEvent>(OnShowFeedbackText);
        EventManager.Instance.AddListener<FeedbackReleasedEvent>(OnFeedbackReleased);

        isSentenceFinished = false;
    }

    void OnFeedbackReleased(FeedbackReleasedEvent e)
    {
        ShowSendButton();
    }

    void OnEnable()
    {
        // The button always starts disabled when enabled and waits for a valid name or a finished
        // sentence.
        myButton.interactable = false;
    }

    void OnDestroy()
    {        
        // The manager may already be destroyed at shutdown, so removal is skipped when it is gone.
        if(EventManager.Instance != null)
        {
            EventManager.Instance.RemoveListener<InputNameUpdateEvent>(OnNameInputUpdate);
            EventManager.Instance.RemoveListener<SendInputNameReleasedEvent>(OnSendInputNameReleased);
            EventManager.Instance.RemoveListener<SendReleasedEvent>(OnSendReleased);
            EventManager.Instance.RemoveListener<SentenceUpdateEvent>(OnSentenceUpdate);
            EventManager.Instance.RemoveListener<ShowFeedbackTextEvent>(OnShowFeedbackText);
            EventManager.Instance.RemoveListener<FeedbackReleasedEvent>(OnFeedbackReleased);
        }
    }

    public void OnSendClick(string sendText)
    {
        // A click before the sentence finishes only queues a forced event; the text is not sent
        // and the flag stays false.
        if(!isSentenceFinished)
        {
            EventManager.Instance.QueueEvent(new SendReleasedForcedEvent());
        }
        else
        {
            EventManager.Instance.QueueEvent(new SendReleasedEvent(sendText));
            // Cleared so a second click before the next finished sentence is treated as forced.
            isSentenceFinished = false;
        }        
    }

    void OnNameInputUpdate(InputNameUpdateEvent e)
    {
        if(e.nameIsValid)
            ShowSendButton();
        else
            HideSendButton();
    }

    void OnSentenceUpdate(SentenceUpdateEvent e)
    {
        // Updates arriving while inactive are ignored, so the flag is not set and the button stays
        // as it was.
        if (gameObject.activeInHierarchy)
        {
            // Only update type 2 marks the end of a sentence; other types leave the button alone.
            if(e.updateType == 2)
            {
                isSentenceFinished = true;
                ShowSendButton();
            }
        }   
    }

    void OnShowFeedbackText(ShowFeedbackTextEvent e)
    {
        // Immediate feedback keeps the current flag; only gradual writing needs a new
        // end-of-sentence update.
        if (!e.isImmediateWriting)
        {
            isSentenceFinished = false;
        }
    }

    void OnSendReleased(SendReleasedEvent e)
    {
        HideSendButton();
        //After sending the text - or queueing it - the player no longer has any authority until new text is available. We must wait for the new
        Invoke("AnswerAppear", K_FADE_DURATION + K_WAIT_AFTER_ANSWER_OFFSET);
    }

    void OnSendInputNameReleased(SendInputNameReleasedEvent e)
    {
        HideSendButton();
        //After sending the text - or queueing it - the player no longer has any authority until new text is available. We must wait for the new
        Invoke("NameAppear", K_FADE_DURATION + K_WAIT_AFTER_ANSWER_OFFSET);
    }

    void NameAppear()
    {
        GeneralAudioHolder.instance.PlayEffect("Stay_User_response", 1f, false, 1f);
        //This isn't the send button, but it's meant to display the inputted name
        EventManager.Instance.QueueEvent(new NameShownEvent());
    }

    void AnswerAppear()
    {
        GeneralAudioHolder.instance.PlayEffect("Stay_User_response", 1f, false, 1f);
        //This isn't the send button, but it's meant to display the player's newly sent text
        EventManager.Instance.QueueEvent(new AnswerShownEvent());
    }

    void ShowSendButton()
    {
        // Stops any running tween with this id before the state is set directly.
        DOTween.Kill("ShowSendButton");
        myButton.interactable = true;
    }

    void HideSendButton()
    {
        DOTween.Kill("ShowSendButton");
        myButton.interactable = false;
    }

    void HideButtonComplete()
    {
        myButton.GetComponentInChildren<Text>().enabled = false;
    }

}
