/*
 * Each time the object is enabled, sets the optional image and text to transparent white, then
 * tweens their alpha to 1.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class FadeInOnEnable : MonoBehaviour {

	public Image myImage;
	public Text myText;

	public float K_FADE_TIME = 0.5f;

	void OnEnable () {
		if(myImage != null) {
			myImage.color = new Color (1f, 1f, 1f, 0f);
			myImage.DOFade (1f, K_FADE_TIME);
		}
		if(myText != null) {
			myText.color = new Color (1f, 1f, 1f, 0f);
			myText.DOFade (1f, K_FADE_TIME);
		}
	}
}
