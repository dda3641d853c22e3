/*
 * Tags an entry with a text speed, and Activate selects the ItemContentMobile on the same object.
 */
using UnityEngine;

using DG.Tweening;

public class ItemMobileSpeed : MonoBehaviour {

	public GameSettings.TextSpeed speed;

	private ItemContentMobile itemButton;

	void Awake()
	{
		itemButton = this.gameObject.GetComponent<ItemContentMobile> ();
	}

	public void Activate()
	{
		itemButton.Select ();
	}

}
