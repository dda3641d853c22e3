/*
 * Records the RectTransform's starting Y in Awake. On each enable, it sets an absolute Y by
 * language: the Japanese value, the Spanish value when set, or the recorded start for other
 * languages.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdaptTextPosition : MonoBehaviour {
	public float japaneseYCorrection;
	public float spanishYCorrection=-1000;
	
	private float initialYPosition;
	
	private RectTransform rectTransform;

	void Awake () {
		rectTransform=this.gameObject.GetComponent<RectTransform>();
		initialYPosition=rectTransform.anchoredPosition.y;
	}

	void OnEnable() {
		if(I2.Loc.LocalizationManager.CurrentLanguageCode=="ja") {
			rectTransform.anchoredPosition=new Vector2(rectTransform.anchoredPosition.x,japaneseYCorrection);
		}
		else if(I2.Loc.LocalizationManager.CurrentLanguageCode=="es") {
			// -1000 marks an unset Spanish value; in that case the current Y is left as it is.
			if(spanishYCorrection!=-1000) {
				rectTransform.anchoredPosition=new Vector2(rectTransform.anchoredPosition.x,spanishYCorrection);	
			}
		}
		else {
			rectTransform.anchoredPosition=new Vector2(rectTransform.anchoredPosition.x,initialYPosition);
		}
	}
}
