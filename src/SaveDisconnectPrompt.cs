/*
 * Shows and hides the save/disconnect prompt by toggling both the prompt root and this object's
 * parent, and acts on the chosen DisconnectID.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SaveDisconnectPrompt : MonoBehaviour {

	public GameObject promptParent;

	void Update() {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			string currSceneName = SceneManager.GetActiveScene().name;
			if (currSceneName == "5_ScreenView") {
			}
		}
	}

	public void ConfigurePrompt() {
		promptParent.SetActive(true);
		gameObject.transform.parent.gameObject.SetActive (true);
	}

	public void HidePrompt() {
		promptParent.SetActive (false);
		gameObject.transform.parent.gameObject.SetActive (false);
	}

	/// <summary>
	/// Any DisconnectID value not listed passes through the switch with no effect.
	/// </summary>
	public void OnButtonClicked(DisconnectID itemID) {
		switch (itemID) {
		case DisconnectID.CONTINUE:
			{
				HidePrompt ();
			}
			break;
		case DisconnectID.DISCONNECT:
			{
				DoDisconnect ();
			}
			break;
		}
	}

	/// <summary>
	/// Notifies the persistence controller, queues a change to the main menu scene and fades the
	/// music out.
	/// </summary>
	void DoDisconnect () {
		PersistentDataController.instance.QuitPlayingCallback();
		EventManager.Instance.QueueEvent (new ChangeSceneEvent((int)SCENE_INDICES.MAINMENU));
		GeneralAudioHolder.instance.StopMusicWithTransition(1, 1.0f);
	}
}
