/*
 * Handles path selection before the stairs game: the first SelectPathPressed records the path and
 * fades the black image to opaque, then hides the selection frame and fades the image back to
 * clear before starting StairsGameplay. Update drives RunFade while a fade runs, and each fade
 * ends by calling its stored callback.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Puzzle5 {
	public class StairsSelectPath : MonoBehaviour {
		
		public static StairsSelectPath instance;
		public GameObject selectPathFrame;
		public GameObject endMessage;
		public Image blackImage;

		public float K_DELAY_AFTER_COMPLETE = 1.0f;

		int currentPath;
		/// <summary>
		/// Set by the first press and never cleared here, so later presses are ignored.
		/// </summary>
		bool pathSelected;

		bool isFading;
		float fadeDuration = 0.35f;
		float fadeProgress;
		Color fadeStartColor;
		Color fadeEndColor;
		delegate void EndFadeCallback ();
		EndFadeCallback endFadeCallback;

		void Awake () {
			if (FindObjectsOfType(typeof(StairsSelectPath)).Length > 1 && instance != null) {
				Debug.LogWarning ("More than one StairsGameController in scene. Destroying one!");
				Destroy (this.gameObject);
			} else {
				instance = this;
			}

		}

		void Update () {
			if (isFading) {
				RunFade ();
			}
		}

		public void StartGame () {
			StairsGameplay.instance.StartGame ();
		}

		public void SelectPathPressed (int selectedPath) {
			if (pathSelected)
				return;

			pathSelected = true;
			currentPath = selectedPath;
			FadeOut ();
		}

		void FadeOut () {
			StartFade (FadeDirection.FADE_IN, FadeIn);
		}

		void FadeIn () {
			selectPathFrame.SetActive (false);
			StartFade (FadeDirection.FADE_OUT, StartGame);
		}

		void ShowEndMessage () {
			endMessage.SetActive (true);
			Invoke ("DelayedOutOfPuzzle", K_DELAY_AFTER_COMPLETE);
		}

		void DelayedOutOfPuzzle () {
		}

		void StartFade (FadeDirection direction, EndFadeCallback endFade) {

			// FADE_IN goes from clear to black and FADE_OUT from black to clear; any other value
			// keeps the previous colours.
			if (direction == FadeDirection.FADE_IN) {
				fadeStartColor = Color.clear;
				fadeEndColor = Color.black;
			} else if (direction == FadeDirection.FADE_OUT) {
				fadeStartColor = Color.black;
				fadeEndColor = Color.clear;
			}
			fadeProgress = 0;
			endFadeCallback = endFade;
			isFading = true;
		}

		void RunFade () {
			blackImage.color = Color.Lerp (fadeStartColor, fadeEndColor, fadeProgress);
			// Progress steps by deltaTime over 0.35 seconds and may pass 1; Lerp clamps it, so the
			// final colour is shown before the callback runs on the next frame.
			if (fadeProgress < 1) {
				fadeProgress += Time.deltaTime / fadeDuration;
			}
			else {
				// Clearing the flag before the callback lets that callback start the next fade.
				isFading = false;
				if (endFadeCallback != null)
					endFadeCallback ();
			}
		}
	}
}
