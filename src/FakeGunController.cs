/*
 * Fades the background sprite to full opacity over SPEED seconds when a TV_ON interlude animation
 * event arrives. It subscribes in Start and unsubscribes in OnDestroy, and skips both when no
 * EventManager exists.
 */
using UnityEngine;
using DG.Tweening;

public class FakeGunController : MonoBehaviour {
    public SpriteRenderer backgroundImage;
    public float SPEED = 2f;

	void Start () {
        if (EventManager.Instance != null) {
            EventManager.Instance.AddListener<InterludeAnimationEvent>(
                OnInterludeAnimationEvent);
        }
	}

    void OnDestroy() {
        if (EventManager.Instance != null) {
            EventManager.Instance.RemoveListener<InterludeAnimationEvent>(
                OnInterludeAnimationEvent);
        }
    }

    void OnInterludeAnimationEvent(InterludeAnimationEvent e) {
        if (e.eventID == InterludeAnimationEvent.EventID.TV_ON) {
            backgroundImage.DOFade(1f, SPEED);
        }
    }
}
