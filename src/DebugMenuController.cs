using UnityEngine;

/// <summary>
/// The debug canvas of the game (tagged DebugCanvas, under FlowController's debug buttons). Its skip
/// button ends the scene the story waits for. configurationLoaded marks a start set by a debug
/// configuration: the options then keep their order.
/// </summary>
public class DebugMenuController : MonoBehaviour
{
	public bool configurationLoaded;
	public GameObject skipButton;

	void Start()
	{
		skipButton.SetActive(GameSettings.instance.isDebugMode);
		EventManager.Instance.AddListener<DebugModeEvent>(OnDebugModeEvent);
	}

	void OnDestroy()
	{
		if (EventManager.Instance != null)
		{
			EventManager.Instance.RemoveListener<DebugModeEvent>(OnDebugModeEvent);
		}
	}

	void OnDebugModeEvent(DebugModeEvent e)
	{
		skipButton.SetActive(e.isDebug);
	}

	public void SkipScene()
	{
		FlowController.instance.DebugPlaybackSceneEnded();
	}
}
