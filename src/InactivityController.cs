/*
 * Counts idle time each frame. After 900 seconds without input it fades in a warning panel with a
 * 10-second countdown; if that runs out it quits play, queues ChangeSceneEvent(2) and stops the
 * music. Mouse movement, mouse clicks and the listed controller inputs reset both timers and fade
 * the panel out. FeedbackShowEvent and AutomaticActivation resume counting, SendReleasedEvent
 * pauses it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;


public class InactivityController : MonoBehaviour {

	public Text remainingSecondsText;
	private CanvasGroup canvasGroup;
	/// <summary>
	/// Length of the warning countdown; the text shows the remaining seconds rounded up.
	/// </summary>
	private int maxSeconds = 10;
	private float currentSeconds;
	/// <summary>
	/// Idle time before the warning starts, 15 minutes.
	/// </summary>
	private float maxInactivityInSeconds = 900.0f;
	private float currentInactivityInSeconds;
	private bool isWarningMode;

	private float SPEED_FADE_IN = 1.0f;
	private float SPEED_FADE_OUT = 0.3f;

	/// <summary>
	/// During the countdown the background alpha rises linearly from 0.5 to 1.0.
	/// </summary>
	private float minBackgroundAlpha = 0.5f;
	private float maxBackgroundAlpha = 1.0f;
	private Image background;

	private bool isActive;

	// Use this for initialization
	void Start () {
		remainingSecondsText.text = "0";

		background = gameObject.GetComponent<Image>();
		canvasGroup = gameObject.GetComponent<CanvasGroup>();
		isActive = true;
		isWarningMode = false;

		EventManager.Instance.AddListener<FeedbackShowEvent>(OnFeedbackShow);
		EventManager.Instance.AddListener<SendReleasedEvent>(OnSendReleased);
	}
	
	// Update is called once per frame
	void Update () {

		// While paused neither timer moves and input is not read, so counting continues from the
		// old values once reactivated.
		if (!isActive) {
			return;
		}


		if (!isWarningMode) {


			// normal increment
			currentInactivityInSeconds += Time.deltaTime;



			// check to see if we have reached our countdown limit
			if (currentInactivityInSeconds >= maxInactivityInSeconds) {



				if (!isWarningMode) {



					// The fade is started once at the switch, since from the next frame the
					// warning branch runs instead.
					isWarningMode = true;

					canvasGroup.DOFade (1.0f, SPEED_FADE_IN);
				}
			}

		}
		else{


			// round up

			float secondS = Mathf.Ceil(maxSeconds - currentSeconds);

			// Example: at currentSeconds 2.5, secondS is ceil(7.5) = 8, percentage 0.25 and alpha
			// 0.5 + 0.25 * 0.5 = 0.625.
			float percentage = currentSeconds/maxSeconds;

			float desiredAlpha = minBackgroundAlpha + (percentage *(maxBackgroundAlpha-minBackgroundAlpha));

			ChangeBackgroundAlpha(desiredAlpha);




			//update the timer
			remainingSecondsText.text = secondS.ToString();
			// secondS reaches 0 once currentSeconds is 10 or more. currentSeconds grows only after
			// this check, so "0" is shown on the same frame the disconnect runs.
			if (secondS == 0) {

				DisconnectGame ();

			}



			// normal increment
			currentSeconds += Time.deltaTime;
		}


		//detect mouse movement
		if (Input.GetAxis ("Mouse X") < 0) {
			ResetInactivity();
		} else if (Input.GetAxis ("Mouse X") > 0){
			ResetInactivity();
		}


		//detect mouse event

		if (Input.GetMouseButtonDown (0)){
			ResetInactivity();
		}

		if (Input.GetMouseButtonDown (1)){
			ResetInactivity();
		}

		if (Input.GetMouseButtonDown (2)){
			ResetInactivity();
		}


		// Controller input comes through InputController.instance, which must exist whenever this
		// object is active.
		if (InputController.instance.WasPressedRightStick () || InputController.instance.WasPressedLeftStick()) {
			ResetInactivity ();
		}

		if (InputController.instance.WasPressedInput(InControl.InputControlType.Action1) ||
			InputController.instance.WasPressedInput(InControl.InputControlType.Action2) ||
			InputController.instance.WasPressedInput(InControl.InputControlType.Action3) ||
			InputController.instance.WasPressedInput(InControl.InputControlType.Action4)) {
			ResetInactivity ();
		}

		if (InputController.instance.WasPressedInput(InControl.InputControlType.Command)) {
			ResetInactivity ();
		}
		if (InputController.instance.WasPressedInput(InControl.InputControlType.DPadDown) ||
			InputController.instance.WasPressedInput(InControl.InputControlType.DPadUp) ||
			InputController.instance.WasPressedInput(InControl.InputControlType.DPadLeft) ||
			InputController.instance.WasPressedInput(InControl.InputControlType.DPadRight)) {
			ResetInactivity ();
		}

		// Bumpers and triggers count on release, while the buttons above count on press.
		if (InputController.instance.WasReleasedInput(InControl.InputControlType.LeftBumper) ||
			InputController.instance.WasReleasedInput(InControl.InputControlType.RightBumper)) {
			ResetInactivity ();
		}
		if (InputController.instance.WasReleasedInput(InControl.InputControlType.LeftTrigger) ||
			InputController.instance.WasReleasedInput(InControl.InputControlType.RightTrigger)) {
			ResetInactivity ();
		}
	}

	void OnFeedbackShow(FeedbackShowEvent e){
		isActive=true;

	}

	void OnSendReleased(SendReleasedEvent e){
		isActive=false;

	}

	/// <summary>
	/// Keeps the RGB values and replaces only the alpha.
	/// </summary>
	void ChangeBackgroundAlpha(float alphaBackground){
		background.color = 	new Color(background.color.r, background.color.g, background.color.b, alphaBackground);
	}

	/// <summary>
	/// isActive is cleared first, so later frames neither count down nor call this again.
	/// </summary>
	void DisconnectGame (){

		isActive = false;
		PersistentDataController.instance.QuitPlayingCallback();
		EventManager.Instance.QueueEvent (new ChangeSceneEvent(2));
		GeneralAudioHolder.instance.StopMusicWithTransition(1,1f);

	}

	/// <summary>
	/// Runs on every detected input, also outside warning mode, so each input starts a fade to 0
	/// even when the panel is already hidden.
	/// </summary>
	void ResetInactivity(){
		isWarningMode = false;
		currentInactivityInSeconds = 0.0f;
		currentSeconds = 0.0f;

		canvasGroup.DOFade (0.0f, SPEED_FADE_OUT);

	}

	//returns to the automatic inactivity controller mode
	public void AutomaticActivation(){
		isActive = true;
	}
}
