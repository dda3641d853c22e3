/*
 * Places clock UI parts once at Start from the screen height, so later resizes are not picked up.
 * Short screens hide glitch_1 and move the timer and toggle to different y offsets;
 * ExecuteInEditMode makes Start run in the editor too.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode()]
public class ClocksController : MonoBehaviour {

	public GameObject topAnchor;
	public GameObject bottomAnchor;

	public Image glitch_1;

	public GameObject TimerAnchor_CODE;

	public GameObject ToggleTimer;


	private int lastKnownHeight;

	// Use this for initialization
	void Start () {
		lastKnownHeight = Screen.height;
		SetPosition ();
	}

	private void SetPosition(){
		//count ammount of scaling-steps
		float scale = lastKnownHeight / 160;

		// scale comes from integer division, e.g. a height of 1080 gives 1080/160 = 6 and
		// lastHeight 180, so the tall layout is used. A height of 1000 gives 6 and about 166.7, so
		// the short layout is used. Below 160 pixels scale is 0, the float division gives
		// infinity, and the else branch runs.
		float lastHeight = lastKnownHeight / scale;

		print ("lastHeight:  " + lastHeight + " Screen.height :" +  Screen.height +" scale: " + scale);

		RectTransform TimerAnchor_CODE = this.TimerAnchor_CODE.GetComponent<RectTransform>();
		RectTransform ToggleTimer  = this.ToggleTimer.GetComponent<RectTransform>();




		if (lastHeight < 170f) {

			glitch_1.enabled = false;

			TimerAnchor_CODE.anchoredPosition = new Vector2 (TimerAnchor_CODE.anchoredPosition.x,-11.0f);
			ToggleTimer.anchoredPosition = new Vector2 (ToggleTimer.anchoredPosition.x,4.5f);

		} else {

			glitch_1.enabled = true;

			TimerAnchor_CODE.anchoredPosition = new Vector2 (TimerAnchor_CODE.anchoredPosition.x,0.0f);
			ToggleTimer.anchoredPosition = new Vector2 (ToggleTimer.anchoredPosition.x,7.5f);
		}
	
	}
}
