using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Restarts the chapter the player died in: the progress goes back to the start of that chapter
/// (the whole game when no chapter was finished) and the game starts again from the intro.
/// </summary>
public class RestartButton : MonoBehaviour
{
	public Text buttonText;
	public Color rollOverColor = Color.black;

	private Color rollOutColor;
	private bool isRestarting;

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
		if (isRestarting)
		{
			return;
		}
		isRestarting = true;
		GeneralAudioHolder.instance.PlayEffect("itemMenu_Select");
		RestartCurrentChapter();
	}

	public static void RestartCurrentChapter()
	{
		PersistentDataController.instance.ClearPersistentDataFromCurrentChapter((bool success) =>
		{
			if (success)
			{
				EventManager.Instance.QueueEvent(new ChangeSceneEvent(3));
			}
		});
	}
}
