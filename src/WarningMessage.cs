/*
 * Makes the message group blink forever. Alpha starts at 1 and fades linearly to 0 over DURATION
 * seconds and back, with infinite yo-yo loops.
 */
using UnityEngine;
using DG.Tweening;

public class WarningMessage : MonoBehaviour {

    public CanvasGroup messagesGroup;
    public float DELAY_TO_FADE_OUT = 2f;
    public float DURATION = 4f;
    int LOOPS;

    // Use this for initialization
    void Start() {

        LOOPS = 11;

        messagesGroup.alpha = 1;
        messagesGroup.DOFade(0, DURATION).SetLoops(-1,LoopType.Yoyo).SetEase(Ease.Linear);
    }
}
