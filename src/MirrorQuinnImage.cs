using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The character seen from behind in the maze: on a turn it looks to that side while the view
/// fades (two ControllerPuzzle12.SPEED fades), then shows its back again.
/// </summary>
public class MirrorQuinnImage : MonoBehaviour
{
	public Image image;
	public Sprite backSprite;
	public Sprite rightSprite;
	public Sprite leftSprite;

	public void LookRight()
	{
		Look(rightSprite);
	}

	public void LookLeft()
	{
		Look(leftSprite);
	}

	void Look(Sprite sprite)
	{
		image.sprite = sprite;
		CancelInvoke("LookBack");
		Invoke("LookBack", ControllerPuzzle12.SPEED * 2);
	}

	void LookBack()
	{
		image.sprite = backSprite;
	}
}
