/*
 * In each frame the input field has focus, raises the slide screen's inputFieldActive flag; that
 * component clears the flag after every LateUpdate.
 */
using UnityEngine;
using UnityEngine.UI;

public class InputFieldFocused : MonoBehaviour {

	InputFieldSlideScreen slideScreen;
	InputField inputField;

	void Start() {
		slideScreen = gameObject.GetComponent<InputFieldSlideScreen> ();
		inputField = this.transform.GetComponent<InputField> ();
	}

	void Update () {
		if (inputField.isFocused) {
			slideScreen.inputFieldActive = true;
		}
	}
}
