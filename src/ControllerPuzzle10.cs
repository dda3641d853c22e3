/*
 * Runs the circles puzzle across three levels. It holds the active level controller, forwards
 * press and update reports from the circles to it, moves a highlight marker onto the chosen
 * circle, and advances level by level until the final win event. isBlocked is set on each press
 * and cleared by OnShowEnded or OnMovementNotForWin. readyToPlay gates gamepad input and is
 * dropped while a level win is pending. The gamepad sticks move focus between circles through
 * LookForCollider2D, and the action button clicks the focused circle.
 */
using UnityEngine;
using InControl;

public class ControllerPuzzle10 : MonoBehaviour {

	public static ControllerPuzzle10 instance;

	public GameObject[] levelHolders;
	public GameObject circleHint;
	internal bool isBlocked;

	public SpriteRenderer background;

	public Sprite backgroundAlternateImage;
	public Sprite hintGreyAlternateImage;
	public Sprite pieza4AlternateImage;

	public bool isAlternatePuzzle;

	private int currentLevel;
	private LevelP10 levelController;
	private CircleIntreaction currentFocusedPiece;
	private LookForCollider2D lookForCollider2D;
	/// <summary>
	/// Levels run from 1 to 3; reaching 4 means the whole puzzle is won.
	/// </summary>
	private int maxLevels = 4;
	private bool readyToPlay;
	private GameObject currentCircleHint;

	private void Initialization(){

		CheckForAlternatePuzzle ();

		isBlocked = false;

		circleHint.SetActive (false);

		currentLevel = 1;

		GetCurrentLevelController ();

		lookForCollider2D = GetComponent<LookForCollider2D> ();

		readyToPlay = true;

		if (EventManager.Instance != null) {
			EventManager.Instance.AddListener<BypassPuzzleEvent> (OnBypassPuzzleEvent);
		}
	}

	private void OnBypassPuzzleEvent(BypassPuzzleEvent e)
	{
		DoWin ();
	}

	private void CheckForAlternatePuzzle()
	{
		isAlternatePuzzle = false;
		if (FlowController.instance != null) {
			string alternate = FlowController.instance.variableStorage.GetValue ("$alternatePuzzleCircles").AsString;

			// Only the exact value "1" switches to the alternate background. Any other value, or
			// no FlowController, keeps the default.
			if (alternate == "1") {
				isAlternatePuzzle = true;
				background.sprite = backgroundAlternateImage;
			}
		}
	}

	private void GetCurrentLevelController()
	{
		// currentLevel is 1-based. The level singletons must already be set when the switch reads
		// them, and a level outside 1 to 3 keeps the previous controller.
		levelHolders[currentLevel - 1].SetActive(true);

		switch(currentLevel)
		{
			case 1:
				levelController = Level1ControllerP10.instance;
			break;

			case 2:
				levelController = Level2ControllerP10.instance;
			break;

			case 3:
				levelController = Level3ControllerP10.instance;
			break;
		}
	}

	private void DoLevelWin()
	{
		levelController.Hide ();

		currentLevel = currentLevel + 1;

		currentFocusedPiece = null;

		// After level 3 the counter reaches 4, so the puzzle ends instead of loading another
		// level.
		if (currentLevel == maxLevels) {

			DoWin ();
		} else {

			levelHolders [currentLevel - 1].SetActive (true);

			GetCurrentLevelController ();

			circleHint.SetActive (false);
		}
	}

	private void DoWin(){

		circleHint.SetActive (false);

		GeneralAudioHolder.instance.PlayEffect("puzzle_light_win_sound", 1, false, 1f);

		// Invoke finds the method by its string name, so renaming fadeInEndPuzzleCompleted
		// silently stops the end event.
		Invoke ("fadeInEndPuzzleCompleted", 2f);
	}

	private void fadeInEndPuzzleCompleted()
	{
		EventManager.Instance.QueueEvent (new PuzzleEndEvent (true, 10));
	}

	public void OnShowEnded(){
		readyToPlay = true;
		isBlocked = false;
	}

	private void HandleInput(){
		if (!readyToPlay) {
			return;
		}

		if (WarningExit.instance != null && WarningExit.instance.isShow) {
			return;
		}

		if (InputController.instance.WasPressedRightStick ()) {

			GameObject piece = null;

			// With nothing focused, either stick focuses the level's first circle.
			if (currentFocusedPiece == null) {
				piece = levelController.circles [0];
			} else {

				Vector3 pos = currentFocusedPiece.transform.position;
				// The right stick passes false here and the left stick passes true; otherwise the
				// two branches are the same.
				Collider2D collider = lookForCollider2D.LookAroundForAPiece (currentFocusedPiece.gameObject, pos, false);

				if (collider != null) {
					piece = collider.gameObject;
				}
			}
				
			if (piece != null) {

				if (currentFocusedPiece != null) {
					HideCircleHint ();
				}

				// The found object must carry a CircleIntreaction, or the id read below fails.
				currentFocusedPiece = piece.GetComponent<CircleIntreaction> ();
				ShowCircleHint (currentFocusedPiece.id);
				PlaySoundFx ("rotate_select");
			}

		} else if (InputController.instance.WasPressedLeftStick ()) {

			GameObject piece = null;

			if (currentFocusedPiece == null) {
				piece = levelController.circles [0];
			} else {

				Vector3 pos = currentFocusedPiece.transform.position;
				Collider2D collider = lookForCollider2D.LookAroundForAPiece (currentFocusedPiece.gameObject, pos, true);
				if (collider != null) {
					piece = collider.gameObject;
				}
			}

			if (piece != null) {
				if (currentFocusedPiece != null) {
					HideCircleHint ();
				}

				currentFocusedPiece = piece.GetComponent<CircleIntreaction> ();
				ShowCircleHint (currentFocusedPiece.id);
				PlaySoundFx ("rotate_select");
			}
		}

		if (currentFocusedPiece != null) {
			// The action button only acts on a focused circle, and OnClick itself ignores it while
			// the controller is blocked.
			if ( InputController.instance.WasPressedInput(InputControlType.Action1) )
			{
				currentFocusedPiece.OnClick ();
			}
		}
	}
		
	private void Awake(){
		// The first instance is kept; any extra one is destroyed before it initialises.
		if (FindObjectsOfType (typeof(ControllerPuzzle10)).Length > 1) {
			Destroy (gameObject);
		} else {
			instance = this;
			Initialization();
		}
	}

	public void OnMovementNotForWin(){
		isBlocked = false;
	}

	private void Start(){
		InputController.instance.Reset ();
	}

	private void Update(){
		HandleInput ();

		if(GameSettings.instance != null && GameSettings.instance.CheckBaypassPuzzle())
		{
			DoWin ();
		}
	}

	private void OnDestroy()
	{
		EventManager.Instance.RemoveListener<BypassPuzzleEvent>(OnBypassPuzzleEvent);
	}

	public void OnCircleUpdated(int circleID)
	{
		levelController.OnCircleUpdated(circleID);
	}

	public void OnCirclePressed(int circleID)
	{
		isBlocked = true;
		levelController.OnCirclePressed(circleID);
		PlaySoundFx ("rotate_rotation");
		ShowCircleHint (circleID);
	}

	private void ShowCircleHint(int circleID)
	{
		GameObject circle = levelController.FindCircle (circleID);
		circleHint.transform.position = circle.transform.position;
		circleHint.SetActive (true);
	}

	private void HideCircleHint()
	{
		circleHint.SetActive (false);
	}

	public void OnLevelWin()
	{
		// Only the first win report in a level schedules DoLevelWin; OnShowEnded sets readyToPlay
		// again.
		if (!readyToPlay) {
			return;
		}

		if (readyToPlay) {
			readyToPlay = false;
		}

		isBlocked = true;

		HideCircleHint ();

		Invoke ("DoLevelWin", 2f);
	}

	public void PlaySoundFx(string soundID){
		// The sound is skipped without error when there is no audio holder.
		if (GeneralAudioHolder.instance != null) {
			GeneralAudioHolder.instance.PlayEffect(soundID, 1f, false, 1f);
		}
	}
}
