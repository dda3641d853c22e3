/*
 * Holds a looping vertical scroll rect reference; its Start, Update and OnFastForward bodies are
 * empty.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class FastForwardSentenceCallback : MonoBehaviour {

	public LoopVerticalScrollRect loopVerticalScrollRect;

	void Start () {
	}

	void Update () {
	}

	private void OnFastForward(object e) {
	}
}
