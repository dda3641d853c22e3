/*
 * Plays the unselect sound, then asks StartMenuController to collapse the menu.
 */
using UnityEngine;

public class ItemMenuCollapser : MonoBehaviour {

    public void OnClick () {
        GeneralAudioHolder.instance.PlayEffect("itemMenu_Unselect");
        StartMenuController.instance.ClickOnCollapsed();
    }

}
