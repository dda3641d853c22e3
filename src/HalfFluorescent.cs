/*
 * Makes a sprite flicker: a short flash at full alpha alternates with a random dark pause, and
 * each flash or pause also shows or hides the elements of an AlphaBlink on codeGO. Update drives
 * the states, and DoWin stops the cycle and fades the sprite in.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class HalfFluorescent : MonoBehaviour {

	public GameObject codeGO;

	private enum BlinkState {
		TO_SHOW,
		TO_HIDE,
		SHOW_WAIT,
		HIDE_WAIT,
		WIN
    };

	private BlinkState currentBlinkState = BlinkState.TO_HIDE;
	private AlphaBlink alphaBlink;
	private Vector3 RGBcolor = new Vector3(1,1,1);
	public float minShowTiming = 0.5f;
	public float maxShowTiming = 1.75f;
	private float currentTime;
	private float maxTime;

	private SpriteRenderer FLImage;

	void Start () {
		alphaBlink = codeGO.GetComponent<AlphaBlink>();
		FLImage = gameObject.GetComponent<SpriteRenderer>();
    }

	// Update is called once per frame
	void Update ()
	{
		// The flash lasts 0.1 s; the dark pause is a random time between minShowTiming and
		// maxShowTiming, chosen when entering HIDE_WAIT. Starting in TO_HIDE means the first frame
		// hides.
		switch (currentBlinkState)
		{
			case BlinkState.TO_SHOW:
				show();
				currentBlinkState = BlinkState.SHOW_WAIT;
				currentTime = 0;
				maxTime = 0.1f;
				break;
			case BlinkState.SHOW_WAIT:
				currentTime += Time.deltaTime;
				if (currentTime >= maxTime)
				{
					currentBlinkState = BlinkState.TO_HIDE;
				}
				break;
			case BlinkState.TO_HIDE:
				hide();
				currentBlinkState = BlinkState.HIDE_WAIT;
				currentTime = 0;
				maxTime = UnityEngine.Random.Range(minShowTiming, maxShowTiming);
				break;
			case BlinkState.HIDE_WAIT:
				currentTime += Time.deltaTime;
				if (currentTime >= maxTime)
				{
					currentBlinkState = BlinkState.TO_SHOW;
				}
				break;
            case BlinkState.WIN:

				break;
        }
    }

	void hide()
	{
		FLImage.color = new Color(RGBcolor.x, RGBcolor.y, RGBcolor.z, 0);
		alphaBlink.hideElements();
	}

	void show()
	{
		FLImage.color = new Color(RGBcolor.x, RGBcolor.y, RGBcolor.z, 1);
		alphaBlink.showElements();
	}

    public void DoWin()
    {
        // WIN does nothing in Update, so the fade is not overwritten.
        currentBlinkState = BlinkState.WIN;
        FLImage.DOFade(1, 1);
    }
}
