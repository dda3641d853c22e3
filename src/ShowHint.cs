/*
 * Flashes a hint sprite. DoShowHint picks yellow for a positive hintNum and red otherwise, then
 * schedules Show after the delay. Show runs a one-second fade in and out using the colour cached
 * in Awake.
 */
using UnityEngine;
using DG.Tweening;

public class ShowHint : MonoBehaviour {
	private SpriteRenderer spriteRender;
	private Color originalColor;

	public Sprite yellowHint;
	public Sprite redHint;

	bool isHinting;

	int hintNum;

	void Awake () {
		spriteRender = gameObject.GetComponent<SpriteRenderer>();
		originalColor = spriteRender.color;
	}

	public void DoShowHint(float delay, int hintNum = 0) {
		if(spriteRender == null) {
			spriteRender = gameObject.GetComponent<SpriteRenderer>();
		}
		
		if(hintNum > 0) {
			spriteRender.sprite = yellowHint;
		}else {
			spriteRender.sprite = redHint;
		}

		Invoke("Show", delay);
	}

	void Show() {
		isHinting = true;
		// Kills fades still running on the renderer, so an overlapping flash restarts from zero
		// alpha.
		DOTween.Kill(spriteRender);
		gameObject.SetActive(true);
		
		spriteRender.color = new Color(originalColor.r, originalColor.g, originalColor.b, 0);
		spriteRender.DOFade(1f, .5f);
		spriteRender.DOFade(0f, .5f).SetDelay(.5f).OnComplete(OnHintCompleted);
	}

	void OnHintCompleted() {
		isHinting = false;
	}

}
