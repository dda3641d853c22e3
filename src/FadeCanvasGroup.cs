/*
 * Fades the attached CanvasGroup from INITIAL_ALPHA to DESTINATION_ALPHA with DOTween, by default
 * when the object is enabled. The fadeCompleted flag lets the fade run only once per component, so
 * later enables do nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class FadeCanvasGroup : MonoBehaviour {
	public float K_FADE_TIME = 0.5f;
	public float INITIAL_ALPHA;
	public float DESTINATION_ALPHA = 1.0f;

	public bool onEnable = true;

	private CanvasGroup canvasGroup;
	private bool fadeCompleted;

	void Awake () {
		canvasGroup = gameObject.GetComponent<CanvasGroup>();
	}

	void OnEnable () {
		if(onEnable) {
			DoFade();
		}
	}

	public void DoFade() {
		if(fadeCompleted) {
			return;
		}

		canvasGroup.alpha = INITIAL_ALPHA;
		canvasGroup.DOFade(DESTINATION_ALPHA, K_FADE_TIME);
		fadeCompleted = true;
	}
}
