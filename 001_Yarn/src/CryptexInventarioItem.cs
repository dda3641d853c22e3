using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One cell of the cryptex inventory grid (InventoryCryptexController): the item's id and picture, a
/// highlight the gamepad selection turns on and off, and a click that opens the item's detail.
/// </summary>
public class CryptexInventarioItem : MonoBehaviour
{
	public int id;
	public Image itemImage;
	public GameObject highlight;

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
