/*
 * Sends its ID to the language-change warning's OnItemClick when clicked.
 */
using UnityEngine;

public class ItemWarningChangeLanguage : MonoBehaviour {

    public string ID;

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public void OnClick() {
        WarningChangeLanguage.instance.OnItemClick(ID);
    }
}
