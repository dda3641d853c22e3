using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Opens the chapter selection of the death canvas, to start again from a finished chapter.
/// </summary>
public class ChangeChapterButton : MonoBehaviour
{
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

	public void DoChange()
	{
		GeneralAudioHolder.instance.PlayEffect("itemMenu_Select");
		DeathScript.instance.FadeInChapterSelection();
	}
}
