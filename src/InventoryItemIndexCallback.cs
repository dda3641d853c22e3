/*
 * Renders one inventory cell. ScrollCellIndex turns a list index into an item ID and state through
 * InventoryController and sets the label, tints and thumbnail. Roll-over fades in a highlight and
 * moves the cell to layer 10. Pressing a viewable item opens its description.
 */
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;
using DG.Tweening;

public class InventoryItemIndexCallback : MonoBehaviour {
	public Text text;
	public Image backgroundImage;
	public Image itemImage;
	public Image highlightImage;
	public GameObject newSign;

	int currentItemId;
	InventoryController.ItemState currentState;
	bool isColliderAdded;
	float SPEED_ALPHA = 0.5f;

	// Use this for initialization
	void Start () {
		highlightImage.color = new Color (highlightImage.color.r, highlightImage.color.g, highlightImage.color.b, 0f);
	}

	private void RecreateBoxCollider() {
		// The flag stops repeated ScrollCellIndex calls from stacking extra 30×30 colliders.
		if(!isColliderAdded) {
			BoxCollider2D collider = gameObject.AddComponent<BoxCollider2D>();
			collider.size = new Vector2(30, 30); 
			isColliderAdded = true;
		}
	}

	void ScrollCellIndex(int idx) {
		RecreateBoxCollider();
		currentItemId = InventoryController.instance.GetItemIdForInventoryIndex(idx);
		currentState = (InventoryController.ItemState)InventoryController.instance.GetItemState (currentItemId);

		string content = "Item " + idx;
		text.text = content + "\nState = " + currentState;
		newSign.SetActive (false);

		// A never-seen item shows a faint background and no thumbnail, and a seen item shows both
		// at 25% alpha. Any other state shows both opaque.
		Color bgColor = new Color (1f, 1f, 1f, 0.25f);
		if(currentState == InventoryController.ItemState.NeverSeen) {
			backgroundImage.color = bgColor;
			itemImage.color = Color.clear;
		} else if(currentState == InventoryController.ItemState.HasSeen){
			backgroundImage.color = bgColor;
			itemImage.color = bgColor;
		} else {
			backgroundImage.color = Color.white;
			itemImage.color = Color.white;
		}

		itemImage.sprite = InventoryController.instance.itemAssetArray [currentItemId].thumbImage;
	}

	public void DoRollOver() {
		DoSelected ();
		GeneralAudioHolder.instance.PlayEffect("itemMenu_RollOver", 1, false, 1.5f);
	}

	public void DoRollOut() {
		DoUnSelected ();
	}

	public void ItemButtonPressed() {
		// States that rank below HasSeen are ignored. The NewItem branch runs only if NewItem
		// ranks at or above HasSeen.
		if (currentState >= InventoryController.ItemState.HasSeen) {
			InventoryController.instance.ShowItemDescription (currentItemId);
			GeneralAudioHolder.instance.PlayEffect("itemMenu_Select");
		
			if(currentState == InventoryController.ItemState.NewItem) {
				InventoryController.instance.MarkNewItemAsInPossession(currentItemId);
				// The local state is updated as well, so a second press does not mark the item
				// again.
				currentState = InventoryController.ItemState.InPossesion;
			}
		}
	}

	public void DoSelected() {
		highlightImage.DOFade(1f, SPEED_ALPHA);
		this.gameObject.layer = 10;
	}

	public void DoUnSelected() {

		highlightImage.DOFade(0f, SPEED_ALPHA);
		this.gameObject.layer = 0;
	}
}
