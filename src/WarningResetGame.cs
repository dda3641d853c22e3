using System;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Asks before the progress is wiped. The answer of its items ("YES" or "NO") goes to the callback
/// the clear panel set, and the warning closes.
/// </summary>
public class WarningResetGame : MonoBehaviour
{
	public static WarningResetGame instance;

	public Action<string> callback;
	[HideInInspector] public bool isShown;

	private CanvasGroup canvasGroup;
	private float SPEED = 0.5f;

	void Awake()
	{
		instance = this;
		canvasGroup = GetComponent<CanvasGroup>();
		SetShown(false, 0);
	}

	public void Show()
	{
		SetShown(true, SPEED);
	}

	public void Hide(float duration)
	{
		SetShown(false, duration);
	}

	public void OnItemClick(string id)
	{
		Hide(SPEED);
		if (callback != null)
		{
			callback(id);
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
