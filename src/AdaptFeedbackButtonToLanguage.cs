/*
 * Sets up a feedback button's Text for the current language. Awake turns on best fit and swaps in
 * the standard font of the Japanese, Korean, Chinese or Russian group, then calls AdaptSize.
 * AdaptSize picks the phone or standard size from the same group, or the shared phone feedback
 * size for other languages on phones. It then caps best fit at that size.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdaptFeedbackButtonToLanguage: MonoBehaviour
{
	public Text textToAdapt;
    void Awake() {

        textToAdapt.resizeTextForBestFit = true;

        switch (I2.Loc.LocalizationManager.CurrentLanguageCode)
        {
			case "ja":
				textToAdapt.font = LocalizationController.instance.japaneseFontGroupConfiguration.standardFont.Font;
				break;
			case "ko":
				textToAdapt.font = LocalizationController.instance.koreanFontGroupConfiguration.standardFont.Font;
				break;
			case "zh":
			case "zh-tw":
				textToAdapt.font = LocalizationController.instance.chineseFontGroupConfiguration.standardFont.Font;
				break;
			case "ru" :
				textToAdapt.font = LocalizationController.instance.russianFontGroupConfiguration.standardFont.Font;
				break;
		}

		// Fonts are set only in Awake, but AdaptSize is public and can be called again to resize
		// without touching the font.
		AdaptSize();
	}
	
	public void AdaptSize() {
		switch (I2.Loc.LocalizationManager.CurrentLanguageCode)
        {
			case "ja":
				if(DeviceDetector.deviceType == DeviceType.Phone) {
						textToAdapt.fontSize=LocalizationController.instance.japaneseFontGroupConfiguration.phoneFont.FONT_SIZE;
						textToAdapt.resizeTextMaxSize=LocalizationController.instance.japaneseFontGroupConfiguration.phoneFont.FONT_SIZE;
					}
					else {
						textToAdapt.fontSize=LocalizationController.instance.japaneseFontGroupConfiguration.standardFont.FONT_SIZE;
						textToAdapt.resizeTextMaxSize=LocalizationController.instance.japaneseFontGroupConfiguration.standardFont.FONT_SIZE;
					}
					
                // Only Japanese text gets this tighter line spacing; other languages keep the
                // inspector value.
                textToAdapt.lineSpacing = 0.9f;
                break;
			case "ko":
				if(DeviceDetector.deviceType == DeviceType.Phone) {
						textToAdapt.fontSize=LocalizationController.instance.koreanFontGroupConfiguration.phoneFont.FONT_SIZE;	
					}
					else {
						textToAdapt.fontSize=LocalizationController.instance.koreanFontGroupConfiguration.standardFont.FONT_SIZE;
					}
				break;
			case "zh":
			case "zh-tw":
				if(DeviceDetector.deviceType == DeviceType.Phone) {
						textToAdapt.fontSize=LocalizationController.instance.chineseFontGroupConfiguration.phoneFont.FONT_SIZE;	
					}
					else {
						textToAdapt.fontSize=LocalizationController.instance.chineseFontGroupConfiguration.standardFont.FONT_SIZE;
					}
                break;
			case "ru" :
				if(DeviceDetector.deviceType == DeviceType.Phone) {
						textToAdapt.fontSize=LocalizationController.instance.russianFontGroupConfiguration.phoneFont.FONT_SIZE;	
					}
					else {
						textToAdapt.fontSize=LocalizationController.instance.russianFontGroupConfiguration.standardFont.FONT_SIZE;
					}
                break;
			// On non-phone devices, other languages keep the inspector size, which the last line
			// still copies into the cap.
			default:
					if(DeviceDetector.deviceType == DeviceType.Phone) {
						textToAdapt.fontSize=DeviceDetector.K_PHONE_FEEDBACK_FONT_SIZE;	
					}
					break;
		}  

        // With best fit on, a maximum equal to the chosen size lets long labels shrink but never
        // grow: a size of 20 allows sizes from the minimum up to 20.
        textToAdapt.resizeTextMaxSize = textToAdapt.fontSize;
	}
}
