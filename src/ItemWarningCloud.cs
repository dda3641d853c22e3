/*
 * On click, logs its ID and forwards it to WarningCloud's OnItemClick.
 */
using UnityEngine;
using DG.Tweening;

public class ItemWarningCloud : MonoBehaviour {

	public string ID;

	public void OnClick() {
        Debug.Log("Clic en ItemWarningCloud id: " + ID);
        WarningCloud.instance.OnItemClick(ID);
	}
}
