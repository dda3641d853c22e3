/*
 * Runs the language page of the mobile menu. A click stores the item's ID and shows a
 * change-language warning. On "YES" the ID is mapped to a language code, which is saved through
 * LocalizationController. StartMenuController then clears data, and the highlight moves to the
 * chosen item. Activate does the reverse: it maps the I2 Localization current code back to an item
 * ID to highlight the active language, falling back to English for codes it does not list. Items
 * are hidden in Awake and shown on Activate, and the page fades in and out like the other menu
 * pages.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LanguagesMobileController : MonoBehaviour, IContentMobileController
{

    public ItemContentMobile[] items;
    public WarningChangeLanguage warningChangeLanguage;

    private int totalItems;
    private CanvasGroup canvasGroup;
    /// <summary>
    /// The item currently highlighted; it is deselected before a new choice is highlighted.
    /// </summary>
    private ItemContentMobile currentLanguageActive;
    private StartMenuItemID selectedItemID;

    private float SPEED = 0.5f;
    private float DELAY = 0.75f;

    // Use this for initialization
    void Awake()
    {

        canvasGroup = gameObject.GetComponent<CanvasGroup>();

        totalItems = items.Length;
        for (int i = 0; i < totalItems; i++)
        {

            ItemContentMobile item = items[i];
            item.AddController(this);
            item.gameObject.SetActive(false);
        }

        // This is set in Awake, so the callback is in place before any Show call.
        warningChangeLanguage.callback = onWarningChangeLanguageCallback;

    }

    void onWarningChangeLanguageCallback(string decisionID){

        if (decisionID == "YES")
        {
            ChangeLanguage();
        }else{
            // A refusal resets the stored choice, so the pending language is dropped.
            selectedItemID = StartMenuItemID.NO;
        }
    }

    public void OnClicked(GameObject gameObject)
    {

        StartMenuItemID itemID = gameObject.GetComponent<ItemContentMobile>().itemID;
        selectedItemID = itemID;

        warningChangeLanguage.Show();
    }

    void ChangeLanguage(){

        string langID = string.Empty;
        // The old highlight is removed before the switch. If the stored ID maps to no language,
        // nothing is highlighted afterwards.
        if(currentLanguageActive != null)
        {
            currentLanguageActive.Deselect();
        }

        // This table and the one in Activate must stay in step. A new language needs entries in
        // both, for example CHINESE_TRADITIONAL with "zh-tw".
        switch (selectedItemID)
        {
            case StartMenuItemID.ENGLISH:
                langID = "en";
                break;
            case StartMenuItemID.JAPANESE:
                langID = "ja";
                break;
            case StartMenuItemID.SOUTH_KOREAN:
                langID = "ko";
                break;    
            case StartMenuItemID.CATALAN:
                langID = "ca";
                break;
            case StartMenuItemID.SPANISH:
                langID = "es";
                break;
            case StartMenuItemID.CHINESE:
                langID = "zh";
                break;
            case StartMenuItemID.RUSSIAN:
                langID = "ru";
                break;    
            case StartMenuItemID.FRENCH:
                langID = "fr";
                break;
            case StartMenuItemID.GERMAN:
                langID = "de";
                break;
            case StartMenuItemID.PORTUGUESE:
                langID = "pt";
                break;
            case StartMenuItemID.CHINESE_TRADITIONAL:
                langID = "zh-tw";
                break;
            case StartMenuItemID.ITALIAN:
                langID = "it";
                break;
        }

        // An empty code means the stored ID was not a language, for example NO, so nothing is
        // saved.
        if (langID != string.Empty)
        {
            LocalizationController.instance.SaveLanguage(langID);
            // Del Parche de la traduccion
            StartMenuController.instance.DoClearData();

			// The result is null when no item carries the chosen ID; the highlight is then left
			// empty.
			ItemContentMobile languageSelectedItem = GetLanguageItem(selectedItemID);

			if (languageSelectedItem != null)
			{
				currentLanguageActive = languageSelectedItem;
				currentLanguageActive.Select();
			}
        }

    }

    public void Activate()
    {
        // Animate in
        for (int i = 0; i < totalItems; i++)
        {
            ItemContentMobile item = items[i];
            item.gameObject.SetActive(true);
        }

        // De aqui pillamos el idioma actual
        StartMenuItemID langID = StartMenuItemID.ENGLISH;
        switch (I2.Loc.LocalizationManager.CurrentLanguageCode)
        {
            case "en":
                langID = StartMenuItemID.ENGLISH;
                break;
            case "ja":
                langID = StartMenuItemID.JAPANESE;
                break;
            case "ko":
                langID = StartMenuItemID.SOUTH_KOREAN;
                break;
            case "ca":
                langID = StartMenuItemID.CATALAN;
                break;
            case "es":
                langID = StartMenuItemID.SPANISH;
                break;
            case "zh":
                langID = StartMenuItemID.CHINESE;
                break;
            case "ru":
                langID = StartMenuItemID.RUSSIAN;
                break;
            case "fr":
                langID = StartMenuItemID.FRENCH;
                break;
            case "de":
                langID = StartMenuItemID.GERMAN;
                break;
            case "pt":
                langID = StartMenuItemID.PORTUGUESE;
                break;
            case "zh-tw":
                langID = StartMenuItemID.CHINESE_TRADITIONAL;
                break;
            case "it":
                langID = StartMenuItemID.ITALIAN;
                break;
        }


        ItemContentMobile currentLanguageItem = GetLanguageItem(langID);

        if(currentLanguageItem != null)
        {
            currentLanguageActive = currentLanguageItem;
            currentLanguageActive.Select();
        }
        
        canvasGroup.DOFade(1, SPEED).SetDelay(DELAY);
    }

    public void Deactivate()
    {
        // Animate out
        canvasGroup.DOFade(0, SPEED).OnComplete(DisableItems);
    }

    void DisableItems()
    {

        for (int i = 0; i < totalItems; i++)
        {
            ItemContentMobile item = items[i];
            item.gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// A linear search that returns the first item whose itemID matches, or null if none does. It
    /// depends on totalItems having been set in Awake.
    /// </summary>
    ItemContentMobile GetLanguageItem(StartMenuItemID langID){

        for (int i = 0; i < totalItems; i++)
        {
            ItemContentMobile item = items[i];
            if(item.itemID == langID)
            {
                return item;
            }
        }

        return null;
    }

}
