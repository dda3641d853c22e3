/*
 * Holds chapter, node and yarn-variable data for a load entry, and Activate selects the
 * ItemContentMobile on the same object.
 */
using UnityEngine;

using DG.Tweening;

public class ItemMobileLoadNode : MonoBehaviour {

	public string chapterID;
	public string nodeID;
	public int chapterNum;
	public ScriptableYarnValues yarnVariables;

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
