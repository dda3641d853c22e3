/*
 * Adjusts an inventory Text in Awake for the current language. Japanese, Korean, Chinese and
 * Russian get their group's standard font. Japanese is set to exactly DeviceDetector's phone
 * inventory size. The other three are raised to at least that size on any device, and the
 * remaining languages are raised only on phones.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdaptInventoryTextToLanguage : MonoBehaviour
{
    public Text textToAdapt;
    public int fontSize = 8;
    void Awake()
    {

        switch (I2.Loc.LocalizationManager.CurrentLanguageCode)
        {
            case "ja":
                textToAdapt.font = LocalizationController.instance.japaneseFontGroupConfiguration.standardFont.Font;
                textToAdapt.fontSize = DeviceDetector.K_PHONE_INVENTORY_FONT_SIZE;
                break;
            case "ko":
                textToAdapt.font = LocalizationController.instance.koreanFontGroupConfiguration.standardFont.Font;
                // Keeps the larger of the current and shared sizes: with a shared size of 10, a
                // text at 12 stays 12, while one at 8 becomes 10.
                textToAdapt.fontSize = textToAdapt.fontSize > DeviceDetector.K_PHONE_INVENTORY_FONT_SIZE ? textToAdapt.fontSize : DeviceDetector.K_PHONE_INVENTORY_FONT_SIZE;
                break;
            case "zh":
        	case "zh-tw":
                textToAdapt.font = LocalizationController.instance.chineseFontGroupConfiguration.standardFont.Font;
                textToAdapt.fontSize = textToAdapt.fontSize > DeviceDetector.K_PHONE_INVENTORY_FONT_SIZE ? textToAdapt.fontSize : DeviceDetector.K_PHONE_INVENTORY_FONT_SIZE;
                break;
            case "ru":
                textToAdapt.font = LocalizationController.instance.russianFontGroupConfiguration.standardFont.Font;
                textToAdapt.fontSize = textToAdapt.fontSize > DeviceDetector.K_PHONE_INVENTORY_FONT_SIZE ? textToAdapt.fontSize : DeviceDetector.K_PHONE_INVENTORY_FONT_SIZE;
                break;
            default:
                // Off phones, other languages keep the inspector font and size.
                if (DeviceDetector.deviceType == DeviceType.Phone)
                {
                    textToAdapt.fontSize = textToAdapt.fontSize > DeviceDetector.K_PHONE_INVENTORY_FONT_SIZE ? textToAdapt.fontSize : DeviceDetector.K_PHONE_INVENTORY_FONT_SIZE;
                }
                break;
        }
    }
}
