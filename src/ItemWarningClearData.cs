/*
 * On click, forwards its ID to the reset-game warning's item handler.
 */
using UnityEngine;
using DG.Tweening;

public class ItemWarningClearData : MonoBehaviour {

	public string ID;

	public void OnClick() {
        Debug.Log("Clic en item de tipo ItemWarningClearData");
        WarningResetGame.instance.OnItemClick(ID);
    }
}
