/*
 * Fills one inventory cell from its displayed index. ScrollCellIndex asks the controller's
 * instance which item id sits at that index and what its state is. It then writes a debug header,
 * dims the cell according to the state and sets the thumbnail. ItemButtonPressed opens the
 * description only for items that are owned.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;


public class InventoryItemCryptexIndexCallback : MonoBehaviour
{
	public Text text;
	public Image backgroundImage;
	public Image itemImage;

	public GameObject newSign;

	private int currentItemId;
	private InventoryCryptexController.ItemState currentState;

	void ScrollCellIndex(int idx)
	{

		currentItemId = InventoryCryptexController.instance.GetItemIdForInventoryIndex(idx);
		currentState = ((InventoryCryptexController.ItemState) InventoryCryptexController.instance.GetItemState(currentItemId));

		// Just for debug...
		string itemHeader = "Item " + idx;
		text.text = itemHeader + "\nState = " + currentState;

		// The new sign is hidden on every refresh.
		newSign.SetActive(false);

		// NeverSeen shows a quarter-opacity background and no image, HasSeen dims both to quarter
		// opacity, and owned states show both at full white.
		Color veryTransparent = new Color (1, 1, 1, 0.25f);
		if(currentState == InventoryCryptexController.ItemState.NeverSeen)
		{
			backgroundImage.color = veryTransparent;
			itemImage.color = Color.clear;
		}
		else if(currentState == InventoryCryptexController.ItemState.HasSeen)
		{
			backgroundImage.color = veryTransparent;
			itemImage.color = veryTransparent;
		}
		else
		{
			backgroundImage.color = Color.white;
			itemImage.color = Color.white;
		}

		// Show proper image
		itemImage.sprite = InventoryCryptexController.instance.itemAssetArray[currentItemId].thumbImage;
	}


	public void ItemButtonPressed()
	{
		if(currentState >= InventoryCryptexController.ItemState.InPossesion)
		{
			InventoryCryptexController.instance.ShowItemDescription(currentItemId);
			GeneralAudioHolder.instance.PlayEffect("itemMenu_Select");

			// Only this cell's cached state changes; the controller's array and the stored values
			// are not touched here.
			if(currentState == InventoryCryptexController.ItemState.NewItem)
				currentState = InventoryCryptexController.ItemState.InPossesion;
		}
	}
}
