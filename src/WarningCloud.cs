using System;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Asks before a cloud load or save, then shows the operation: a loading overlay and the message
/// of its result. The answer of its items ("YES" or "NO") goes to the callback the cloud panel set.
/// </summary>
public class WarningCloud : MonoBehaviour
{
	public static WarningCloud instance;

	public Action<string> callback;
	[HideInInspector] public bool isShown;

	public GameObject loadQuestion;
	public GameObject saveQuestion;
	public CanvasGroup loadingGroup;
	public GameObject successMessage;
	public GameObject errorMessage;

	private CanvasGroup canvasGroup;
	private float SPEED = 0.5f;

	void Awake()
	{
		instance = this;
		canvasGroup = GetComponent<CanvasGroup>();
		SetShown(canvasGroup, false, 0);
		SetShown(loadingGroup, false, 0);
	}

	public void Show(StartMenuItemID itemID)
	{
		loadQuestion.SetActive(itemID == StartMenuItemID.LOAD_CLOUD_GAME);
		saveQuestion.SetActive(itemID == StartMenuItemID.SAVE_CLOUD_GAME);
		successMessage.SetActive(false);
		errorMessage.SetActive(false);
		isShown = true;
		SetShown(canvasGroup, true, SPEED);
	}

	public void Hide(float duration)
	{
		isShown = false;
		SetShown(canvasGroup, false, duration);
	}

	public void OnItemClick(string id)
	{
		Hide(SPEED);
		if (callback != null)
		{
			callback(id);
		}
	}

	public void ShowLoading()
	{
		successMessage.SetActive(false);
		errorMessage.SetActive(false);
		SetShown(loadingGroup, true, SPEED);
	}

	public void HideLoading(float duration)
	{
		SetShown(loadingGroup, false, duration);
	}

	public void ShowMessage(bool success)
	{
		successMessage.SetActive(success);
		errorMessage.SetActive(!success);
	}

	private void SetShown(CanvasGroup group, bool shown, float duration)
	{
		group.interactable = shown;
		group.blocksRaycasts = shown;
		group.DOFade(shown ? 1 : 0, duration);
	}
}
