/*
 * Drives a marker sprite from EventManager events registered in Start and removed in OnDestroy.
 * When writing starts the marker shows at full colour and goes quiet; when writing ends its alpha
 * ping-pongs and a looping coroutine plays the cursor effect about once a second while isSoundLoop
 * holds. Feedback end hides it and shows it again 3.5 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MarkerController : MonoBehaviour
{

    private SpriteRenderer markerImage;
    private int tweenID;

    public bool isSoundLoop;
    private Color markerInitialColor;
    private Color markerInitialColorWithAlpha;

    // Use this for initialization
    void Start()
    {
        EventManager.Instance.AddListener<SentenceUpdateEvent>(OnSentenceUpdate);
        EventManager.Instance.AddListener<FeedbackShowEvent>(OnFeedbackShow);
        EventManager.Instance.AddListener<FeedbackEndEvent>(OnFeedbackEnd);

        markerImage = GetComponent<SpriteRenderer>();
        markerInitialColor = markerImage.color;
        // Same RGB with zero alpha serves as the hidden state, so hiding never changes the hue.
        markerInitialColorWithAlpha = new Color(markerInitialColor.r, markerInitialColor.g, markerInitialColor.b, 0);
        isSoundLoop = false;

        StartCoroutine(MakeMarkerSound());
    }

    void OnDestroy()
    {
        // Skips removal when the manager instance is null at the time this object is destroyed.
        if (EventManager.Instance != null)
        {
            EventManager.Instance.RemoveListener<SentenceUpdateEvent>(OnSentenceUpdate);
            EventManager.Instance.RemoveListener<FeedbackShowEvent>(OnFeedbackShow);
            EventManager.Instance.RemoveListener<FeedbackEndEvent>(OnFeedbackEnd);
        }
    }

    public void SetVisibility(bool visibility)
    {
        // Cancelling first stops a running alpha tween from overwriting the colour set below.
        LeanTween.cancel(tweenID);
        if (visibility)
            markerImage.color = markerInitialColor;
        else
            markerImage.color = markerInitialColorWithAlpha;
        isSoundLoop = visibility;
    }

    void OnFeedbackEnd(FeedbackEndEvent e)
    {
        SetVisibility(false);
        StartCoroutine(DelayedSetActive(true, 3.5f));
    }

    void OnFeedbackShow(FeedbackShowEvent e)
    {
    }

    void OnSentenceUpdate(SentenceUpdateEvent e)
    {
        switch (e.updateType)
        {
            case (int)SentenceUpdateEvent.SentenceUpdateState.START_WRITING:
                LeanTween.cancel(tweenID);
                markerImage.color = markerInitialColor;
                isSoundLoop = false;
                break;
            case (int)SentenceUpdateEvent.SentenceUpdateState.END_WRITING_EVENT:
                isSoundLoop = true;
                // Alpha ping-pongs toward 0.25 over 0.5 seconds per leg; the id is kept so
                // SetVisibility and START_WRITING can cancel it.
                tweenID = LeanTween.alpha(gameObject, .25f, .5f).setLoopPingPong().setOnComplete(OnFlickering).uniqueId;
                break;
        }
    }

    void OnFlickering()
    {
        GeneralAudioHolder.instance.PlayEffect("cursor");
    }

    IEnumerator DelayedSetActive(bool visibility, float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        SetVisibility(visibility);
    }


    IEnumerator MakeMarkerSound()
    {
        while (true)
        {
            yield return new WaitForSeconds(1.0f);
            if (isSoundLoop)
            {
                GeneralAudioHolder.instance.PlayEffect("cursor");
            }
            // The extra frame wait after the one-second delay makes each cycle last slightly
            // longer than a second.
            yield return null;
        }
    }
}
