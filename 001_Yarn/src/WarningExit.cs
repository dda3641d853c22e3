using UnityEngine;
using DG.Tweening;

/// <summary>
/// The exit of puzzles and interludes (Prefabs/Exit/ExitCanvas): its button asks whether to leave,
/// and "YES" saves and goes back to the menu. While the question shows, the puzzles ignore the pad.
/// In debug mode a puzzle also shows the button that solves it.
/// </summary>
public class WarningExit : MonoBehaviour
{
	public static WarningExit instance;

	[HideInInspector] public bool isShow;

	public GameObject puzzleMessage;
	public GameObject timeIntervalMessage;
	public GameObject bypassButton;

	private CanvasGroup canvasGroup;
	private float SPEED = 0.5f;

	void Awake()
	{
		instance = this;
		canvasGroup = GetComponent<CanvasGroup>();
		bypassButton.SetActive(false);
		timeIntervalMessage.SetActive(false);
		SetShown(false, 0);
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	public void CheckBypassPuzzle()
	{
		bypassButton.SetActive(GameSettings.instance.isDebugMode);
	}

	/// <summary>
	/// In an interlude the question speaks of leaving the time interval.
	/// </summary>
	public void ChangeToTimeInterval()
	{
		puzzleMessage.SetActive(false);
		timeIntervalMessage.SetActive(true);
	}

	public void OnExitClicked()
	{
		GeneralAudioHolder.instance.PlayEffect("itemMenu_Select");
		SetShown(true, SPEED);
	}

	public void OnItemClick(string id)
	{
		SetShown(false, SPEED);
		if (id == "YES")
		{
			PersistentDataController.instance.QuitPlayingCallback();
		}
	}

	public void OnBypassClicked()
	{
		EventManager.Instance.QueueEvent(new BypassPuzzleEvent());
	}

	private void SetShown(bool shown, float duration)
	{
		isShow = shown;
		canvasGroup.interactable = shown;
		canvasGroup.blocksRaycasts = shown;
		canvasGroup.DOFade(shown ? 1 : 0, duration);
	}
}
