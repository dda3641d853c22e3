/*
 * Watches three on-screen buttons for combos: buttons 0 and 1 together toggle debug mode, and 0
 * and 2 toggle the debug menu. Firing a combo disables detection until Update has accumulated the
 * cooldown time.
 */
using UnityEngine;

public class DebugModeButtons : MonoBehaviour {
	bool[] buttonPressedArray;

	float detectionCounter;
	bool detectionEnabled = true;
	float K_DETECTION_COOLDOWN = 0.5f;

	void Awake() {
		buttonPressedArray = new bool[3];		
	}

	void Update() {
		// Reset detection
		if(!detectionEnabled) {
			detectionCounter += Time.deltaTime;
			if(detectionCounter > K_DETECTION_COOLDOWN) {
				detectionEnabled = true;
			}
		}
	}

	/// <summary>
	/// An id outside 0–2 throws. Only a press, never a release, triggers the combo check.
	/// </summary>
	public void ButtonDown(int buttonId) {
		buttonPressedArray[buttonId] = true;
		if(detectionEnabled) {
			CheckCombo();
		}
	}

	public void ButtonUp(int buttonId) {
		buttonPressedArray[buttonId] = false;
	}

	void CheckCombo() {
		if(buttonPressedArray[0] && buttonPressedArray[1]) {
				GameSettings.instance.ToggleDebugMode ();
				detectionCounter = 0;
				detectionEnabled = false;
		} else if(buttonPressedArray[0] && buttonPressedArray[2]) {
			GameSettings.instance.ToggleShowDebugMenu ();
			detectionCounter = 0;
			detectionEnabled = false;
		}
	}
}
