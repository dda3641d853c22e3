/*
 * Saves this button's configured language code through LocalizationController when UseLanguage is
 * called.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanguageButton : MonoBehaviour
{
    public string languageToUse;

    public void UseLanguage()
    {
        LocalizationController.instance.SaveLanguage(languageToUse);
    }
}
