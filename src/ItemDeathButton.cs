using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A button of the death menu; its id tells DeathMenuController what it does.
/// </summary>
public class ItemDeathButton : MonoBehaviour
{
	public DeathMenuItemID itemID;
	public Text buttonText;
	public Color rollOverColor = Color.black;

	private Color rollOutColor;

	void Awake()
	{
		rollOutColor = buttonText.color;
	}

	public void DoRollOver()
	{
		buttonText.color = rollOverColor;
		GeneralAudioHolder.instance.PlayEffect("itemMenu_RollOver");
	}

	public void DoRollOut()
	{
		buttonText.color = rollOutColor;
	}

	public void DoClick()
	{
		GeneralAudioHolder.instance.PlayEffect("itemMenu_Select");
		DeathMenuController.instance.OnItemClicked(this.gameObject);
	}
}
