/*
 * Holds per-language font settings and the current language code. FontGroupConfiguration pairs a
 * standardFont and a phoneFont, each a FontConfiguration of a font plus sizing numbers, with one
 * group per language set in the inspector. LocalizationController is a singleton that survives
 * scene loads. SaveLanguage pushes the chosen code into I2's LocalizationManager, and
 * GetCurrentLanguageFont reads that code back to pick a font group.
 */
using System.Collections.Generic;
using UnityEngine;
using Yarn.Unity;
using I2.Loc;
using System;

[System.Serializable]
public class FontConfiguration
{
    public Font Font;
    public int FONT_SIZE = 5;

    public float INITIAL_SCALER = 1;
    public float SCALER_DELTA = 0.2f;

    public int SENTENCE_BASE_PREFERRED_HEIGHT = 16;
    public int SENTENCE_DELTA_PREFERRED_HEIGHT = 14;

    public float SENTENCE_HEIGHT_ONELINE = 16.5f;
    public float SENTENCE_HEIGHT_DELTA = 14f;

    public int BASE_ORIGINAL_HEIGHT = 24;
}

[System.Serializable]
public class FontGroupConfiguration
{
    public FontConfiguration standardFont;
    public FontConfiguration phoneFont;
}

/// <summary>
/// Persistent singleton holding the current language and per-language font settings.
/// </summary>
public class LocalizationController : MonoBehaviour
{
    public const string NOT_DEFINED = " ";
    public const string ENGLISH_LANGUAGE = "en";
    public const string SPANISH_LANGUAGE = "es";

    public static LocalizationController instance;

    public string defaultLanguage = ENGLISH_LANGUAGE;
    public string forcedLanguage = ENGLISH_LANGUAGE;
    public bool forceLanguage;

    public string currentLanguage;

    private static Dictionary<string, int> validLanguages;

    #region Japanese

    [Header("Japanese Font Configuration")]
    public FontGroupConfiguration japaneseFontGroupConfiguration;

    #endregion

    #region Korean

    [Header("Korean Font Configuration")]
    public FontGroupConfiguration koreanFontGroupConfiguration;
    #endregion

    #region Chinese

    [Header("Chinese Font Configuration")]
    public FontGroupConfiguration chineseFontGroupConfiguration;

    #endregion

    #region Russian

    [Header("Russian Font Configuration")]
    public FontGroupConfiguration russianFontGroupConfiguration;

    #endregion

    /// <summary>
    /// The first instance keeps the singleton and survives scene changes, and later duplicates
    /// destroy themselves. I2 sources are refreshed only when none are loaded yet, so translations
    /// are available before anything reads them.
    /// </summary>
    private void Awake()
    {
        // The instance check means a duplicate is destroyed only once the singleton has already
        // been assigned.
        if (FindObjectsOfType(typeof(LocalizationController)).Length > 1 && instance != null)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;

        DontDestroyOnLoad(gameObject);

        if (I2.Loc.LocalizationManager.Sources.Count == 0)
        {
            I2.Loc.LocalizationManager.UpdateSources();
        }
    }

    /// <summary>
    /// For example, with currentLanguage "en" and a call with "es", the saved data is cleared, a
    /// ClearDataEvent is queued, "es" is stored and saved, and then I2 switches to "es". Calling
    /// again with the same code only reapplies it to I2.
    /// </summary>
    public void SaveLanguage(string currentLanguage)
    {
        // Changing to a different language wipes all persistent data and saves the new language
        // before switching.
        if (this.currentLanguage != currentLanguage)
        {
            // When PersistentDataController is absent, no data is cleared or saved, but the
            // language still switches below.
            if (PersistentDataController.instance != null)
            {
                PersistentDataController.instance.ClearAllPersistentData();
                EventManager.Instance.QueueEvent(new ClearDataEvent());
                PlayerPrefsUtils.StoreLanguage(currentLanguage);
                PersistenceWrapper.Instance.PersistSaveGame(true);
            }
        }

        I2.Loc.LocalizationManager.CurrentLanguageCode = currentLanguage;

        // The field is assigned last because the comparison above reads its old value. Assigning
        // it earlier would make the check always false.
        this.currentLanguage = currentLanguage;
    }
    
    public Font GetCurrentLanguageFont() {
        // Only ja, ko, zh, zh-tw and ru have custom fonts; other codes return null.
        switch(I2.Loc.LocalizationManager.CurrentLanguageCode)
        {
            case "ja":
                // Only the standardFont of each group is read here.
                return instance.japaneseFontGroupConfiguration.standardFont.Font;
            case "ko":
                return instance.koreanFontGroupConfiguration.standardFont.Font;
            case "zh":
            // Both Chinese variants share one font set.
            case "zh-tw":
                return instance.chineseFontGroupConfiguration.standardFont.Font;
            case "ru":
                return instance.russianFontGroupConfiguration.standardFont.Font;
            case ENGLISH_LANGUAGE:
            case SPANISH_LANGUAGE:
            case "ca":
            default:
                return null;
        }
    }
}
