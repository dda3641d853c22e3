/*
 * Makes a UI marker blink forever and plays a cursor sound once per blink.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;
using DG.Tweening.Plugins.Options;

public class LoadingMarkerController : MonoBehaviour {

	private Image markerImage;

	// Use this for initialization
	void Start () {
		markerImage = GetComponent<Image> ();
		markerImage.DOFade (0, 0.4f).SetLoops (-1, LoopType.Yoyo).OnStepComplete(OnFlickering);
	}

	private void OnFlickering()
	{
		// Each yoyo half-step ends either at alpha 0 or back at the starting alpha; the sound
		// plays only at an end above 0.5.
		if (markerImage.color.a > 0.5f) {
			GeneralAudioHolder.instance.PlayEffect ("cursor", 0.5f);
		}
	}
}
