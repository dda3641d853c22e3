using UnityEngine;
using DG.Tweening;

/// <summary>
/// The death canvas over a kill scene. Its menu shows once the death has played (the interlude
/// asks for it, the kill scene's clip ends with KillSceneStartEvent); the chapter selection fades
/// in over it.
/// </summary>
public class DeathScript : MonoBehaviour
{
	public static DeathScript instance;

	public CanvasGroup killButtonsGroup;
	public ChapterSelectorFader chapterSelectorFader;

	private float SPEED = 0.5f;

	void Awake()
	{
		instance = this;
		SetShown(false, 0);
		EventManager.Instance.AddListener<KillSceneStartEvent>(OnKillSceneStartEvent);
	}

	void OnDestroy()
	{
		if (EventManager.Instance != null)
		{
			EventManager.Instance.RemoveListener<KillSceneStartEvent>(OnKillSceneStartEvent);
		}
	}

	void OnKillSceneStartEvent(KillSceneStartEvent e)
	{
		ShowKillButtons();
	}

	public void ShowKillButtons()
	{
		SetShown(true, SPEED);
	}

	public void FadeInChapterSelection()
	{
		SetShown(false, SPEED);
		chapterSelectorFader.chapterSelectorScrollRect.RefillCells();
		chapterSelectorFader.DoFadeOutBlackImage();
	}

	private void SetShown(bool shown, float duration)
	{
		killButtonsGroup.interactable = shown;
		killButtonsGroup.blocksRaycasts = shown;
		killButtonsGroup.DOFade(shown ? 1 : 0, duration);
	}
}
