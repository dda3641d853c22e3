using UnityEngine;
using DG.Tweening;

/// <summary>
/// The credits of the main menu: pages shown one at a time over the menu, turned with the arrows,
/// the bumpers or the stick (0 the previous page, 1 the next one).
/// </summary>
public class Credits2Controller : MonoBehaviour
{
	public static Credits2Controller instance;

	public GameObject[] pages;
	[HideInInspector] public bool isShown;

	private CanvasGroup canvasGroup;
	private int currentPage;
	private float SPEED = 0.5f;

	void Awake()
	{
		instance = this;
		canvasGroup = GetComponent<CanvasGroup>();
		SetShown(false, 0);
	}

	public void DoShow()
	{
		if (isShown)
		{
			return;
		}
		GeneralAudioHolder.instance.PlayEffect("itemMenu_Select");
		ShowPage(0);
		SetShown(true, SPEED);
	}

	public void DoHide()
	{
		SetShown(false, SPEED);
	}

	public void OnCloseCredits()
	{
		GeneralAudioHolder.instance.PlayEffect("itemMenu_Unselect");
		DoHide();
	}

	public void OnChangeContent(int direction)
	{
		int page = currentPage + (direction == 0 ? -1 : 1);
		if (page >= 0 && page < pages.Length)
		{
			GeneralAudioHolder.instance.PlayEffect("itemMenu_RollOver");
			ShowPage(page);
		}
	}

	private void ShowPage(int page)
	{
		currentPage = page;
		for (int i = 0; i < pages.Length; i++)
		{
			pages[i].SetActive(i == page);
		}
	}

	private void SetShown(bool shown, float duration)
	{
		isShown = shown;
		canvasGroup.interactable = shown;
		canvasGroup.blocksRaycasts = shown;
		canvasGroup.DOFade(shown ? 1 : 0, duration);
	}
}
