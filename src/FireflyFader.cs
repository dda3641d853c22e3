/*
 * Pulses a sprite's alpha down to minAlpha and back up to 1, then waits a randomised time and
 * replays the same sequence, looping until it is paused. DoPause and DOContinue let other code
 * stop and resume the cycle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class FireflyFader : MonoBehaviour {
    public float K_WAIT_ON_TIME = 0.8f;
    public float K_RANDOM_ON_TIME_OFFSET = 0.8f;
    public float K_FADE_DURATION = 0.8f;

    public float minAlpha;

    private string TWEEN_ID = "FIREFLY_TWEEN";
    private Sequence turnOffOnSequence;
    private bool isPaused = false;

	public void DoFadeFirefly() {
        if (isPaused)
            return;

        SpriteRenderer sprite = GetComponent<SpriteRenderer>();
        // SetAutoKill(false) keeps the sequence alive after it completes, so TurnOnFirefly can
        // Restart it instead of building a new one.
        turnOffOnSequence = DOTween.Sequence()
            .Append(DOTween.ToAlpha(() => sprite.color,
                x => sprite.color = x, minAlpha, K_FADE_DURATION))
            .Append(DOTween.ToAlpha(() => sprite.color,
                x => sprite.color = x, 1f, K_FADE_DURATION))
            .OnComplete(WaitTimeStarted)
            .SetAutoKill(false)
            .SetId(TWEEN_ID);
    }

    public void DoPause() {
        // Pauses every tween that has this id, and the id is shared by all FireflyFader instances.
        DOTween.Pause(TWEEN_ID);
        isPaused = true;
    }

    public void DOContinue() {
        isPaused = false;
        DoFadeFirefly();
    }

    void WaitTimeStarted() {
        // With the default values, the wait is between 0.8 and 1.6 seconds.
        float waitTime = K_WAIT_ON_TIME + Random.Range(0f, K_RANDOM_ON_TIME_OFFSET);
        StartCoroutine(TurnOnFirefly(waitTime));
    }

    IEnumerator TurnOnFirefly(float delayTime) {
        yield return new WaitForSeconds(delayTime);
        // Checked after the wait, so a pause that happens during the delay stops the restart.
        if (!isPaused) {
            turnOffOnSequence.Restart(true);
        }
    }
}
