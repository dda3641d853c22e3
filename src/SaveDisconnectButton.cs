/*
 * Opens the save/disconnect prompt, with the select sound, from a button press or from Escape
 * while the scene named 5_ScreenView is active.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SaveDisconnectButton: MonoBehaviour {
	
	public SaveDisconnectPrompt saveDisconnectPromp;

	void Update() {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			string currSceneName = SceneManager.GetActiveScene().name;
			if (currSceneName == "5_ScreenView") {
				SaveDisconnectButtonPressed ();
			}
		}
	}

	public void SaveDisconnectButtonPressed() {
		saveDisconnectPromp.ConfigurePrompt ();
		GeneralAudioHolder.instance.PlayEffect("itemMenu_Select");
	}
}
