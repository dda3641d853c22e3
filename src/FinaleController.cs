using GAF.Core;
using UnityEngine;

/// <summary>
/// The finale scene: its clip plays once the scene has faded in, and its last frame hands the
/// story back to FlowController.
/// </summary>
public class FinaleController : MonoBehaviour
{
	public GAFBakedMovieClip finaleClip;

	void Awake()
	{
		finaleClip.addTrigger(OnEnd, finaleClip.getFramesCount());
		EventManager.Instance.AddListener<SceneEvent>(OnSceneEvent);
	}

	void OnDestroy()
	{
		if (EventManager.Instance != null)
		{
			EventManager.Instance.RemoveListener<SceneEvent>(OnSceneEvent);
		}
	}

	void OnSceneEvent(SceneEvent e)
	{
		if (e.id == (int)SceneEvent.SceneType.FINAL_SCENE && e.type == (int)SceneEvent.SceneEventType.SCENE_INTERACTION)
		{
			finaleClip.play();
		}
	}

	void OnEnd(GAFInternal.Core.GAFBaseClip clip)
	{
		FlowController.instance.FinaleEnded();
	}
}
