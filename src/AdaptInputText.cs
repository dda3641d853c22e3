/*
 * On wake, limits the input field to 15 characters for Japanese. For other languages on phones, it
 * moves the RectTransform by the set vertical offset when enabled, so Japanese never gets the
 * offset.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdaptInputText : MonoBehaviour
{
    public bool shouldOffsetRectTransform;
    public float rectTransformVerticalOffset;
	void Awake () {
		if(I2.Loc.LocalizationManager.CurrentLanguageCode=="ja") {
			GetComponent<InputField>().characterLimit=15;
		}
        else if(DeviceDetector.deviceType == DeviceType.Phone && shouldOffsetRectTransform) {
            RectTransform rectTransform = GetComponent<RectTransform>();
            rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x, rectTransform.anchoredPosition.y + this.rectTransformVerticalOffset);
        }
	}
}
