/*
 * Ties an achievement ID to the ItemContentMobile on the same object and selects that entry on
 * Activate.
 */
using UnityEngine;
using DG.Tweening;

public class ItemMobileCompleteAchievement : MonoBehaviour
{
	public Achievement achievementID;

	private ItemContentMobile itemButton;

	void Awake()
	{
		itemButton = this.gameObject.GetComponent<ItemContentMobile> ();
	}

    void Start()
    {
        // This runs at 0.5 s, after the entry's own 0.1 s centering, so the text ends at local x
        // and y of 0.
        Invoke("ResetText", 0.5f);
    }

    public void Activate()
	{
		itemButton.Select ();
	}

    private void ResetText()
    {
        ItemContentMobile itemButton = this.gameObject.GetComponent<ItemContentMobile>();
        itemButton.text.transform.localPosition = new Vector3(0, 0, itemButton.text.transform.localPosition.z);
    }
}
