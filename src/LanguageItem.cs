/*
 * Links a language code to an ItemButton. Clicking saves the code through LocalizationController.
 * An ActivateLanguageItemEvent whose currentLanguage equals the code selects the button and makes
 * it StartMenuController's default language item.
 */
using UnityEngine;
using I2.Loc;

public class LanguageItem : MonoBehaviour {

    public string lang;

    public ItemButton itemButton;

	// Use this for initialization
	void Start () {
        EventManager.Instance.AddListener<ActivateLanguageItemEvent>(OnActivateLanguageItem);
	}
	
    private void OnDestroy () {
        // Skips unsubscribing when the event manager instance is already null.
        if(EventManager.Instance != null){
            EventManager.Instance.RemoveListener<ActivateLanguageItemEvent>(OnActivateLanguageItem);
        }
    }

    void OnActivateLanguageItem(ActivateLanguageItemEvent e){
        string activeLanguage = e.currentLanguage;
        if(activeLanguage == this.lang){
            this.itemButton.Selected();
            StartMenuController.instance.SetDefaultLanguage(this.gameObject);
        }
    }
    
    public void OnClick () {
        LocalizationController.instance.SaveLanguage(this.lang);
    }
    
}
