using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One cell of the cryptex inventory grid (InventoryCryptexController): the item's id and picture, a
/// highlight the gamepad selection turns on and off, and a click that opens the item's detail. Each cell
/// is named after its item (Item007).
/// </summary>
public class CryptexInventarioItem : MonoBehaviour
{
	public int id;
	public Image itemImage;
	public GameObject highlight;

	void Start()
	{
		// The grid's cells are told apart by their item.
		name = "Item" + id.ToString("D3");
	}

	public void ShowHighlight()
	{
		highlight.SetActive(true);
	}

	public void HideHighlight()
	{
		highlight.SetActive(false);
	}

	/// <summary>
	/// The cell's button: opens the detail panel of this item.
	/// </summary>
	public void OnClick()
	{
		InventoryCryptexController.instance.ShowItemDescription(id);
	}
}
