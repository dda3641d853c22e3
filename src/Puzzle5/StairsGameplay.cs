/*
 * Runs a stair-climbing minigame as a phase machine behind a static singleton. OnStep pauses the
 * animation and opens a timed window showing the current leg's three areas; InputPressed records a
 * click, and when the window expires SimulateStep judges the remembered position, resumes the
 * animation and shows NICE or FAIL. FinishAnimateStepPhase starts a timed result phase, after
 * which EndResultPhase counts the step, may raise difficulty, hides the areas and swaps legs.
 * DoStep rolls obstacle placement from the current ProgressPoint.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Puzzle5 {
	public class StairsGameplay : MonoBehaviour {

		public Text debugText;
		public Text stepResultText;
		[Header ("Gameplay Settings")]
		public ProgressPoint[] gameProgress;

		public InteractiveAreaScript[] leftStep;
		public InteractiveAreaScript[] rightStep;
		public static StairsGameplay instance;

		public Sprite niceSprite;
		public Sprite failSprite;

		public StairsAnimationController stairsAnimation;

		public bool gameStarted;
		public float K_RESULT_PHASE_DURATION = 1.75f;

		/// <summary>
		/// WAIT lasts until OnStep, INPUT until stepWindowTime passes, ANIMATE_STEP until
		/// FinishAnimateStepPhase is called, and RESULT for K_RESULT_PHASE_DURATION seconds.
		/// </summary>
		enum GamePhase {WAIT_PHASE, INPUT_PHASE, ANIMATE_STEP_PHASE, RESULT_PHASE};

		public LegController leftLegController;
		public LegController rightLegController;

		public Step currentStep;

		GamePhase currentPhase;
		float timeToStep;
		ProgressPoint currentProgressPoint;
		int currentGameProgress;
		int completedSteps;
		int failedSteps;

		/// <summary>
		/// ResetGame seeds with this, so each reset replays the same obstacle rolls as long as
		/// nothing else draws from UnityEngine.Random in between.
		/// </summary>
		const int K_RANDOM_SEED = 777;

		/// <summary>
		/// While true, InputPressed ignores clicks; OpenStep clears it, and ResetGame, the first
		/// accepted click and SimulateStep set it.
		/// </summary>
		bool receivedInput;
		/// <summary>
		/// Last position chosen per leg; with no click in a window, SimulateStep reuses the leg's
		/// previous position, which starts at Center.
		/// </summary>
		LegPosition lastLeftAreaStep;
		LegPosition lastRightAreaStep;

		/// <summary>
		/// Steps left before the next obstacle roll; it starts at 0, so the first eligible DoStep
		/// rolls at once.
		/// </summary>
		int nextObstacleGap;
		public bool obstacleThisStep;
		public int pendingObstacleCounter;
		public bool finishedObstacleThisStep;

		public int initialStepsWithoutInput = 6;
		public float K_NOISE_RATE = 0.5f;

		public bool shouldCreateObstacle;
		public Step stepForCurrentObstacle;
		public bool[] configurationForCurrentObstacle;

		/// <summary>
		/// One difficulty level; UpdateGameProgress moves to the next once completedSteps reaches
		/// its stepCountTheshold, and obstacleCount only has an effect when it equals 2.
		/// </summary>
		[System.Serializable]
		public struct ProgressPoint {
			public int 		stepCountTheshold;
			public float 	stepPaceFactor;
			public float 	stepWindowTime;
			public float 	obstacleRate;
			public int 		obstacleCount;
			public int 		minObstacleGap;
			public int 		maxObstacleGap;
		}


		void Awake () {
			// The first instance to wake claims the static slot and resets; a later duplicate
			// destroys its own GameObject. A destroyed earlier instance compares equal to null in
			// Unity, so a new scene's copy can claim the slot.
			if (FindObjectsOfType(typeof(StairsGameplay)).Length > 1 && instance != null) {
				Debug.LogWarning ("More than one StairsGameplay in scene. Destroying one!");
				Destroy (this.gameObject);
			} else {
				instance = this;
				ResetGame ();
			}
		}

		void Update () {
			// Timing only runs while the game has started and obstacleThisStep is set; otherwise
			// timeToStep never grows and the input and result phases never time out.
			if (gameStarted && obstacleThisStep) {
				RunGameLogic ();
			}
		}

		public void StartGame () {
			gameStarted = true;
			stairsAnimation.ChangeAllAnimationSpeeds (currentProgressPoint.stepPaceFactor);

		}

		void ResetGame () {
			Random.InitState (K_RANDOM_SEED);
			currentStep = Step.LEFT_STEP;
			gameStarted = false;
			currentPhase = GamePhase.WAIT_PHASE;
			timeToStep = 0;
			currentGameProgress = 0;
			// gameProgress needs at least one point and each step array at least three areas, or
			// these accesses throw.
			currentProgressPoint = gameProgress [0];
			completedSteps = 0;
			failedSteps = 0;
			receivedInput = true;
			lastLeftAreaStep = LegPosition.Center;
			lastRightAreaStep = LegPosition.Center;
			obstacleThisStep = false;
			pendingObstacleCounter = 0;
			shouldCreateObstacle = false;
			finishedObstacleThisStep = false;
			nextObstacleGap = 0;
			UpdateDebugText ();
			leftLegController.SetLegToPosition (lastLeftAreaStep);
			rightLegController.SetLegToPosition (lastRightAreaStep);

			for (var idx = 0; idx < 3; idx++)
			{
				leftStep[idx].Hide();
				rightStep[idx].Hide();
			}
			stairsAnimation.ChangeAllAnimationSpeeds (0);
		}

		void RunGameLogic () {
			timeToStep += Time.deltaTime;
			switch (currentPhase) {
			case GamePhase.WAIT_PHASE:
				break;

			case GamePhase.INPUT_PHASE:
				if (timeToStep > currentProgressPoint.stepWindowTime)
					SimulateStep ();
				break;

			case GamePhase.ANIMATE_STEP_PHASE:
				break;

			case GamePhase.RESULT_PHASE:
				if (timeToStep > K_RESULT_PHASE_DURATION)
					EndResultPhase ();
				break;
			}

		}

		public void DoStep () {
			// Before the desired number of steps do not create obstacles
			if (initialStepsWithoutInput < completedSteps) {
				nextObstacleGap--;
				if (nextObstacleGap <= 0) {
					// Integer Range excludes the maximum, so e.g. gaps 2 and 5 yield 2, 3 or 4.
					nextObstacleGap = Random.Range (currentProgressPoint.minObstacleGap, currentProgressPoint.maxObstacleGap);

					Step currentObstacleStep;

					// If last number was pair then change layer, else create obstacle in the layer
					if (nextObstacleGap % 2 == 0)
						currentObstacleStep = (Step) (((int) currentStep + 1) % 2);
					else
						currentObstacleStep = currentStep;

					// Areas are marked on the current leg's step whatever leg currentObstacleStep
					// names; the other leg's half of the array is only stored through
					// SetupObstacleCreation.
					bool[] currentObstacleConfiguration = RandomizeNextObstacles ();

					SetupObstacleCreation (currentObstacleStep, currentObstacleConfiguration);
				}
			}

			// If there's no obstacle this step, show result as NICE
			if (!obstacleThisStep) {
				// Without an active obstacle sequence the step is counted and the legs swap at
				// once, skipping the input and result phases.
				EndResultPhase ();
			}
		}

		// Called by StairAnimationController at begining of step animation
		public void OnStep () {
			stairsAnimation.ChangeAllAnimationSpeeds (0);
			OpenInputWindow();
		}

		// Interaction
		public void InputPressed (LegPosition legPosition, bool isObstacle) {
			// Only the first click per window counts; whether it hit an obstacle is judged later
			// in SimulateStep.
			if (receivedInput)
				return;

			receivedInput = true;
			if (currentStep == Step.LEFT_STEP) {
				lastLeftAreaStep = legPosition;
			} else {
				lastRightAreaStep = legPosition;
			}

			UpdateLegPosition (currentStep, legPosition);
		}

		void SimulateStep () {
			int idx;
			bool isObstacle;
			if (currentStep == Step.LEFT_STEP) {
				// The LegPosition value cast to int indexes the area array for that leg.
				idx = (int) lastLeftAreaStep;
				isObstacle = leftStep [idx].isObstacle;
				UpdateLegPosition (currentStep, lastLeftAreaStep);
			} else {
				idx = (int) lastRightAreaStep;
				isObstacle = rightStep [idx].isObstacle;
				UpdateLegPosition (currentStep, lastRightAreaStep);
			}

			stairsAnimation.ChangeAllAnimationSpeeds (currentProgressPoint.stepPaceFactor);

			receivedInput = true;
			if (isObstacle) {
				failedSteps++;
				stepResultText.text = "FAIL!";
			} else {
				stepResultText.text = "NICE!";
			}

			CloseInputWindow();
		}

		void UpdateLegPosition (Step currentLeg, LegPosition legPosition) {
			if (currentLeg == Step.LEFT_STEP) {
				leftLegController.SetLegToPosition (legPosition);
			} else {
				rightLegController.SetLegToPosition (legPosition);
			}
		}

		void OpenInputWindow () {
			OpenStep ();
		}

		void OpenStep () {
			stepResultText.enabled = false;

			if (currentStep == Step.LEFT_STEP) {
				for (var idx = 0; idx < 3; idx++) {
					leftStep [idx].Show();
				}
			} else {
				for (var idx = 0; idx < 3; idx++) {
					rightStep [idx].Show();
				}
			}

			timeToStep = 0;
			currentPhase = GamePhase.INPUT_PHASE;
			receivedInput = false;
		}

		bool[] RandomizeNextObstacles () {
			// Array has space for 2 steps, left side has [0, 3] right side has the rest
			bool[] configuration = new bool[6];
			// If current is left, then index is 0 else index is 3
			int currentIndex = 3 * (int) currentStep;
			// Check if there's going to be an obstacle in the step. ObstacleCount defines the difficulty
			float rand = Random.value;

			if (rand <= currentProgressPoint.obstacleRate) {
				// Integer Range(0, 3) yields 0, 1 or 2, one slot within the current leg's half.
				int randomIndex = Random.Range (0, 3);
				configuration [randomIndex + currentIndex] = true;
				if (currentProgressPoint.obstacleCount == 2) {
					// Adding 1 or 2 modulo 3 always picks a different slot; e.g. 2 plus 1 gives 0.
					randomIndex = (randomIndex + Random.Range (1, 3)) % 3;
					configuration [randomIndex + currentIndex] = true;
				}

				// Noise fills the other leg's half, e.g. indices 3 to 5 when currentIndex is 0,
				// each slot with chance about K_NOISE_RATE, and only when an obstacle was rolled.
				for (int idx = 3 - currentIndex; idx < 6 - currentIndex; idx++) {
					if (Random.value < K_NOISE_RATE) {
						configuration [idx] = true;
					}
				}
			}

			// Write on generated steps
			InteractiveAreaScript[] generatedSteps = (currentStep == Step.LEFT_STEP) ? leftStep : rightStep;
			for (int idx = currentIndex; idx < 3 + currentIndex; idx++) {
				if (configuration [idx]) {
					generatedSteps [idx - currentIndex].MarkAsObstacle ();
				}
			}

			return configuration;
		}


		void CloseInputWindow () {
			CloseStep ();
			ShowResults ();
		}

		void CloseStep () {
			// ANIMATE_STEP_PHASE has no timeout; it lasts until FinishAnimateStepPhase is called.
			timeToStep = 0;
			currentPhase = GamePhase.ANIMATE_STEP_PHASE;
			finishedObstacleThisStep = true;
		}
			
		void ShowResults () {
			stepResultText.enabled = true;
		}

		public void FinishAnimateStepPhase () {
			timeToStep = 0;
			currentPhase = GamePhase.RESULT_PHASE;
			finishedObstacleThisStep = false;
			stairsAnimation.ChangeAllAnimationSpeeds (0);
		}

		void EndResultPhase () {
			completedSteps++;
			if (obstacleThisStep) {
				// Each completed step uses up one pending obstacle; at zero or below the sequence
				// ends and Update stops driving phases.
				pendingObstacleCounter--;
				if (pendingObstacleCounter <= 0) {
					obstacleThisStep = false;
				}
			}
			Debug.LogWarning ("EndResultPhase - currentStep = " + currentStep + " CompletedSteps = " + completedSteps);
			UpdateGameProgress ();
			UpdateDebugText ();
			if (currentStep == Step.LEFT_STEP) {
				for (var idx = 0; idx < 3; idx++) {
					leftStep [idx].Hide();
				}
				currentStep = Step.RIGHT_STEP;
			} else {
				for (var idx = 0; idx < 3; idx++) {
					rightStep [idx].Hide();
				}
				currentStep = Step.LEFT_STEP;
			}
			stairsAnimation.ChangeAllAnimationSpeeds (currentProgressPoint.stepPaceFactor);
			timeToStep = 0;
			currentPhase = GamePhase.WAIT_PHASE;
		}

		void UpdateGameProgress () {
			// Scans from the highest point down but advances only one level per call; e.g.
			// thresholds 0, 10, 20 at level 0 with 25 steps reach level 1, and level 2 on the next
			// call.
			for (var idx = gameProgress.Length - 1; idx > currentGameProgress; idx--) {
				if (completedSteps >= gameProgress [idx].stepCountTheshold) {
					currentGameProgress++;
					currentProgressPoint = gameProgress [currentGameProgress];
					break;
				}
			}
		}

		void UpdateDebugText () {
			string message = "Steps = " + completedSteps + " Failed = " + failedSteps + "\nProgress = " + currentGameProgress;
			debugText.text = message;
		}

		void SetupObstacleCreation (Step currentObstacleStep, bool[] currentObstacleConfiguration) {
			shouldCreateObstacle = true;
			stepForCurrentObstacle = currentObstacleStep;
			configurationForCurrentObstacle = currentObstacleConfiguration;
		}
			
	}

}
