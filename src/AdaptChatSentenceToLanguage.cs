/*
 * Restyles a chat-sentence Text once, in Awake, for the current I2 localization language.
 * Japanese, Korean, Chinese (both codes) and Russian take their font and size from the matching
 * group in LocalizationController.instance, with the size chosen by phone or non-phone device.
 * They may also shift the RectTransform vertically and change line spacing. Any other language is
 * changed only on phones. The offsets are added to the current anchored position, so they depend
 * on Awake running once per object.
 */
using UnityEngine;
using UnityEngine.UI; 

public class AdaptChatSentenceToLanguage : MonoBehaviour 
{
    public Text textToAdapt;
    public bool shouldOffsetRectTransformOnMobile;
	public float rectTransformVerticalOffsetOnMobile;
	public bool shouldOffsetRectTransformOnJapanese;
	public float rectTransformVerticalOffsetOnJapanese;

    /// <summary>
    /// The language is read only here, so a later language change does not restyle this text.
    /// </summary>
    void Awake() { 
		RectTransform rectTransform=GetComponent<RectTransform>();
        switch (I2.Loc.LocalizationManager.CurrentLanguageCode) {
			case "ja":
					// The phone font asset is used on every device type here; only the size
					// depends on the device.
					textToAdapt.font=LocalizationController.instance.japaneseFontGroupConfiguration.phoneFont.Font;
					if(DeviceDetector.deviceType == DeviceType.Phone) {
						textToAdapt.fontSize=LocalizationController.instance.japaneseFontGroupConfiguration.phoneFont.FONT_SIZE;	
					}
					else {
						textToAdapt.fontSize=LocalizationController.instance.japaneseFontGroupConfiguration.standardFont.FONT_SIZE;
					}
					if(shouldOffsetRectTransformOnJapanese) {
						// Adds to the current Y: a Y of 40 with an offset of -6 ends at 34.
						rectTransform.anchoredPosition=new Vector2(rectTransform.anchoredPosition.x,rectTransform.anchoredPosition.y+this.rectTransformVerticalOffsetOnJapanese);
					}
					textToAdapt.lineSpacing=1.5f;
					break;
			case "ko":
				textToAdapt.font=LocalizationController.instance.koreanFontGroupConfiguration.standardFont.Font;
				if(DeviceDetector.deviceType == DeviceType.Phone) {
						textToAdapt.fontSize=LocalizationController.instance.koreanFontGroupConfiguration.phoneFont.FONT_SIZE;	
					}
					else {
						textToAdapt.fontSize=LocalizationController.instance.koreanFontGroupConfiguration.standardFont.FONT_SIZE;
					}
					// Unlike the Japanese case, this shift uses the mobile offset on every device,
					// whatever shouldOffsetRectTransformOnMobile says; the Chinese and Russian
					// cases do the same.
					rectTransform.anchoredPosition=new Vector2(rectTransform.anchoredPosition.x,rectTransform.anchoredPosition.y+this.rectTransformVerticalOffsetOnMobile);
                    break;
			case "zh":
			case "zh-tw":
					textToAdapt.font=LocalizationController.instance.chineseFontGroupConfiguration.standardFont.Font;
					if(DeviceDetector.deviceType == DeviceType.Phone) {
						textToAdapt.fontSize=LocalizationController.instance.chineseFontGroupConfiguration.phoneFont.FONT_SIZE;	
					}
					else {
						textToAdapt.fontSize=LocalizationController.instance.chineseFontGroupConfiguration.standardFont.FONT_SIZE;
					}
					rectTransform.anchoredPosition=new Vector2(rectTransform.anchoredPosition.x,rectTransform.anchoredPosition.y+this.rectTransformVerticalOffsetOnMobile);
					textToAdapt.lineSpacing=1.2f;
					break;
			case "ru" :
                textToAdapt.font = LocalizationController.instance.russianFontGroupConfiguration.standardFont.Font;
				if(DeviceDetector.deviceType == DeviceType.Phone) {
						textToAdapt.fontSize=LocalizationController.instance.russianFontGroupConfiguration.phoneFont.FONT_SIZE;	
					}
					else {
						textToAdapt.fontSize=LocalizationController.instance.russianFontGroupConfiguration.standardFont.FONT_SIZE;
					}
				rectTransform.anchoredPosition=new Vector2(rectTransform.anchoredPosition.x,rectTransform.anchoredPosition.y+this.rectTransformVerticalOffsetOnMobile);
				textToAdapt.lineSpacing=1.5f;
                break;
			// Non-phone devices keep the inspector font, size, position and spacing for these
			// languages.
			default:
					if(DeviceDetector.deviceType == DeviceType.Phone) {
						textToAdapt.fontSize=DeviceDetector.K_PHONE_FONT_SIZE;	
						if(shouldOffsetRectTransformOnMobile) {
							rectTransform.anchoredPosition=new Vector2(rectTransform.anchoredPosition.x,rectTransform.anchoredPosition.y+this.rectTransformVerticalOffsetOnMobile);	
						}
						textToAdapt.lineSpacing=1.1f;
					}
					break;
        }
    }
}
