/*
 * Drives a wandering peacock in a puzzle scene as a small state machine held in peacockStatus.
 * Update counts down a random 4 to 8 second idle, then either picks another idle clip or walks a
 * random distance; a walk moves the local x each frame until the target is passed. A click or
 * DoMoveBird starts a flight tweened with DOTween. Walks and flights first run the turn animation
 * in a coroutine whenever the target lies on the other side. DoWin steers the bird to a fixed
 * spot, waiting out any flight or turn, and the ending clip plays when that walk completes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class InteractiveBird : MonoBehaviour {

	public Animator peacockAnimator;

	int maxAmountX;
	int minAmountX;

	float baseYPosition;
	int maxAmountY;

	/// <summary>
	/// Cleared while flying and once DoWin runs; both click paths ignore input while it is false.
	/// </summary>
	bool isClicable;

	Vector2 stage;
	float currentScale;

	private enum PeacockStatus {
		IDLE,
		WALKING,
		FLYING,
		TURNING,
		STOPPED,
		WIN,
	}

	private BoxCollider2D boxCollider;
	private float birdSize;
	/// <summary>
	/// Horizontal bounds in local units, worked out in Start from the screen width and the holder's
	/// scale; GetNextXPosition keeps targets inside them.
	/// </summary>
	private float leftXLimit;
	private float rightXLimit;

	private bool isMoving;
	private bool isWalking;

	private PeacockStatus peacockStatus;

	//Waiting
	private float maxWaiting;
	private float minWaiting;
	private float currentWaiting;
	private float totalWaitingTime;


	//Walking

	private int minAmountWalkX;
	private int maxAmountWalkX;

	private float walkingXPosition;
	private float walkingSpeed;
	private int walkingDirection;

	private Vector3 originalPosition;

	int walkNum = 1;

	private int currentOrientation;

	private bool hasFinishedTurning;

	/// <summary>
	/// Extra x shift applied after a turn in the new facing direction; Start sets it to 0, so a
	/// turn currently leaves x unchanged.
	/// </summary>
	private int afterOrientationRepositionAmount;

	private float flyingNextXPosition;

	private int currentIdle;

	/// <summary>
	/// Set by DoWin; it sends the turn coroutines, the end of a walk and the end of a flight to the
	/// win path instead of normal behaviour.
	/// </summary>
	private bool isForceWinSituation;

	/// <summary>
	/// Polled by CheckForSafeWin. isBirdFlying clears in onBirdFinishFly or in the win branch of
	/// TurnAndFly, and isTurning clears after PeacockTurn returns.
	/// </summary>
	private bool isBirdFlying = false;
	private bool isTurning = false;
	

	void Start () {

		isMoving = false;
		hasFinishedTurning = true;
		isForceWinSituation = false;
		isBirdFlying = false;
		isTurning = false;

		peacockStatus = PeacockStatus.IDLE;

		minWaiting = 4f;
		maxWaiting = 8f;
		totalWaitingTime = pickRandomWait();
		currentWaiting = 0.0f;

		maxAmountX = 100;
		minAmountX = 50;	

		minAmountWalkX = 30;
		maxAmountWalkX = 100;

		walkingSpeed = 20.5f;

		walkingDirection = 1; // 1 is right, -1 left

		afterOrientationRepositionAmount = 0;

		currentIdle = -1;

		originalPosition = gameObject.transform.localPosition;

		currentOrientation = 1;
		
		stage = new Vector2(Screen.width, Screen.height);

		GameObject puzzleHolder = GameObject.FindGameObjectWithTag("puzzle06Holder");
		// Needs an object tagged puzzle06Holder in the scene; FindGameObjectWithTag returns null
		// otherwise and this line throws.
		currentScale = puzzleHolder.transform.localScale.x;

		boxCollider = gameObject.GetComponent<BoxCollider2D>();
		birdSize = 30;

		baseYPosition = gameObject.transform.localPosition.y;
		maxAmountY = 0;

		isClicable = true;

		int leftRightMargin = 100;
		// Half the screen width divided by the holder scale gives the visible half-width in local
		// units, less half the bird size and a 100 margin. Example: 1920 wide at scale 2 gives
		// 480, so the limits are -365 and 365.
		leftXLimit = -(stage.x * 0.5f / currentScale) + birdSize * 0.5f + leftRightMargin;
		rightXLimit = ((stage.x * 0.5f / currentScale) - birdSize*0.5f) - leftRightMargin;

		Debug.Log("leftXLimit: " + leftXLimit + " rightXLimit: " + rightXLimit + " margin :" + leftRightMargin);
	}

	void Update () {
		switch(peacockStatus) {
			case(PeacockStatus.IDLE):
				currentWaiting += Time.deltaTime;

				// When the random wait runs out, the timer restarts and a fair coin chooses
				// between a fresh idle clip and a walk.
				if(currentWaiting >= totalWaitingTime) {
					ResetWaitingTime();
					float random = Random.Range(0f, 1f);
					if(random > 0.5f) {
						SetPeacockIdle();
					}else {
						WalkPeacock();
					}
				}
				break;

			case(PeacockStatus.WALKING):
				// Steps walkingSpeed units per second in walkingDirection and pins y and z to the
				// start position.
				float xPos = gameObject.transform.localPosition.x + (walkingSpeed * walkingDirection) * Time.deltaTime;
				gameObject.transform.localPosition = new Vector3(xPos, originalPosition.y, originalPosition.z);

				// The walk ends on the first frame x reaches or passes the target. There is no
				// snap, so the bird can stop up to one frame's step beyond it.
				bool hasFinishedWalking = false;
				if(walkingDirection > 0) {
					if(gameObject.transform.localPosition.x >= walkingXPosition) {
						hasFinishedWalking = true;
					}
				}else if(walkingDirection < 0) {
					if(gameObject.transform.localPosition.x <= walkingXPosition) {
						hasFinishedWalking = true;
					}
				}

				if(hasFinishedWalking) {
					// In a win this is the final walk, so the state becomes WIN and the ending
					// clip plays; its end event reaches OnWinAnimationEnded.
					if(isForceWinSituation) {
						peacockStatus = PeacockStatus.WIN;
						peacockAnimator.Play("PeacockEnding");
					}else {
						SetPeacockIdle();
					}
				}
				break;
		}
		
	}

	/// <summary>
	/// Mouse clicks also notify BricksController before flying, which DoMoveBird does not.
	/// </summary>
	public void OnMouseDown() {
		if(isClicable) {
			BricksController.instance.BirdPressed();
			FlyPeacock();
		}
	}

	public void OnIdleFinished(int idleID) {
	}

	public void OnFeathersExtension() {
		PlaySoundFX("puzzle_peacock_feather_extension");
	}

	public void OnWinAnimationEnded() {
		BricksController.instance.OnBirdWinAnimationEnded();
	}

	//Public method to control the sound of the bird

	public void OnFlap() {
		PlaySoundFX("puzzle_peacock_flap");
	}

	public void OnScream() {
		PlaySoundFX("puzzle_peacock_scream_1");
	}

	public void OnWalk() {
	}

	public bool isBirdClicable() {
		return !isClicable;
	}

	public void DoMoveBird() {
		if(isClicable) {
			FlyPeacock();
		}
	}

	public void OnFinishedTurning() {
		hasFinishedTurning = true;
	}

	/// <summary>
	/// Blocks clicks and heads for the win spot. An idle or walking bird goes at once, a flying or
	/// turning one waits in CheckForSafeWin, and STOPPED or WIN only sets the flags.
	/// </summary>
	public void DoWin() {
		isForceWinSituation = true;
		isClicable = false;

		switch(peacockStatus) {
			case(PeacockStatus.IDLE):
			case(PeacockStatus.WALKING):
				WalkPeacockToWin();
				break;

			case(PeacockStatus.FLYING):
			case(PeacockStatus.TURNING):
				StartCoroutine(CheckForSafeWin());
				break;
		}

		
	}

	/// <summary>
	/// Yields each frame until no flight or turn is running, then starts the win walk.
	/// </summary>
	IEnumerator CheckForSafeWin() {
		while(isBirdFlying || isTurning) {
			yield return null;
		}

		WalkPeacockToWin();
		yield return null;
	}

	/// <summary>
	/// Picks a flight target 50 to 99 units away in a random direction, bounded by
	/// GetNextXPosition, and turns first if it lies behind. The new orientation is stored before
	/// the turn so that TurnAndFly and DoFly read it.
	/// </summary>
	private void FlyPeacock() {
		isClicable = false;
		isBirdFlying = true;

		float xPos = gameObject.transform.localPosition.x;

		flyingNextXPosition = GetNextXPosition(xPos, GetRandomDirection(), minAmountX, maxAmountX);

		//Calculate if we have to turn the bird
		int newOrientation = GetOrientation(xPos, flyingNextXPosition);

		if(newOrientation != currentOrientation) {
			peacockStatus = PeacockStatus.TURNING;
			currentOrientation = newOrientation;
			StartCoroutine(TurnAndFly());
		}else {
			DoFly();
		}
	}

	private void DoFly() {

		peacockStatus = PeacockStatus.FLYING;
		// An x scale of 1 or -1 mirrors the sprite to face currentOrientation.
		gameObject.transform.localScale = new Vector3(currentOrientation, 1, 1);

		peacockAnimator.Play("PeacockFly");
		
		// The x move runs from 0.25 s to 1.0 s and the y tween to baseYPosition from 0.75 s to 1.0
		// s, so both end together; the y tween's completion ends the flight.
		gameObject.transform.DOLocalMoveX(flyingNextXPosition, 0.75f).SetEase(Ease.Linear).SetDelay(0.25f);
		gameObject.transform.DOLocalMoveY(baseYPosition, 0.25f).SetEase(Ease.InOutCubic).OnComplete(onBirdFinishFly).SetDelay(0.75f);
	}

	/// <summary>
	/// A forced call uses the given x as its target; otherwise the target is a random 30 to 99 unit
	/// step. Equal positions count as facing right, so a zero-length walk keeps direction 1.
	/// </summary>
	private void WalkPeacock(bool isForcedXPosition = false, float forcedXValue = 0.0f) {

		float xPos = gameObject.transform.localPosition.x;

		if(isForcedXPosition) {

			walkingXPosition = forcedXValue;
		}else {
			walkingXPosition = GetNextXPosition(xPos, GetRandomDirection(), minAmountWalkX, maxAmountWalkX);
		}
		int newOrientation = GetOrientation(xPos, walkingXPosition);
		walkingDirection = newOrientation;

		if(newOrientation != currentOrientation) {
			peacockStatus = PeacockStatus.TURNING;
			currentOrientation = newOrientation;
			StartCoroutine(TurnAndWalk());
		}else {
			peacockStatus = PeacockStatus.WALKING;
			peacockAnimator.Play("PeacockWalk");
		}
		
	}

	private void WalkPeacockToWin() {

		// Once DoFly or TurnAndWalk has set the x scale to the orientation, this target is 8.5 or
		// -8.5.
		float screenScale = gameObject.transform.localScale.x;

		WalkPeacock(true, 8.5f * screenScale);
	}


	/// <summary>
	/// After the turn it mirrors the sprite, applies the post-turn shift and starts walking. Under
	/// a win it recomputes the win walk from the new position instead.
	/// </summary>
	IEnumerator TurnAndWalk() {
		yield return StartCoroutine(PeacockTurn());
		isTurning = false; 
		transform.localScale = new Vector3(currentOrientation, 1, 1);
		float adjutPositionX = transform.localPosition.x + (afterOrientationRepositionAmount * currentOrientation);

		transform.localPosition = new Vector3(adjutPositionX, originalPosition.y, originalPosition.z);

		if(!isForceWinSituation) {
			peacockStatus = PeacockStatus.WALKING;
			peacockAnimator.Play("PeacockWalk");
		}else {

			WalkPeacockToWin();

		}


		yield return null;
    }

    public void ChangeSprite(Sprite blockedSprite)
    {
        
    }

	/// <summary>
	/// Under a win the flight is dropped and isBirdFlying is cleared, which lets CheckForSafeWin
	/// proceed.
	/// </summary>
	IEnumerator TurnAndFly() {
		yield return StartCoroutine(PeacockTurn());

		isTurning = false;
		if(!isForceWinSituation) {
			float adjutPositionX = transform.localPosition.x + (afterOrientationRepositionAmount * currentOrientation);
			transform.localPosition = new Vector3(adjutPositionX, originalPosition.y, originalPosition.z);
			DoFly();
		}else {
			isBirdFlying = false;
		}
		
		yield return null;
    }

	/// <summary>
	/// Waits until the turn clip's animation event calls OnFinishedTurning. If that event never
	/// fires, the calling coroutine stays suspended.
	/// </summary>
	IEnumerator PeacockTurn() {
		isTurning = true;

		hasFinishedTurning = false;

		peacockAnimator.Play("PeacockTurn");
		while(!hasFinishedTurning) {
			yield return null;
		}
		
		yield return null;
	}

	void PlaySoundFX(string soundID) {
		if(GeneralAudioHolder.instance != null) {
			GeneralAudioHolder.instance.PlayEffect(soundID, 1f, false, 1);
		}
		
	}

	void ResetWaitingTime() {
		currentWaiting = 0f;
		totalWaitingTime = pickRandomWait();
	}

	float pickRandomWait() {
		float pickedWaiting = Random.Range(minWaiting, maxWaiting);
		return pickedWaiting;
	}

	//Steps:

	//1.) Check if we have to change orientation
	//2.) If needed: Turn the peacock.
	//3.) Set the new position and animation depending on the new Orientation.

	int GetOrientation(float currentXPosition, float nextXPosition) {
		int orientation = -1;
		if(nextXPosition >= currentXPosition) {
			orientation = 1;
		}

		return orientation;
	}

	/// <summary>
	/// Random.Range with ints excludes the upper bound, so this gives 0 or 1, mapped to -1 or 1.
	/// </summary>
	int GetRandomDirection() {
		int random = Random.Range(0,2);
		int direction = random == 1 ? 1: -1;
		return direction; 
	}

	/// <summary>
	/// Moves by a random whole amount in [min, max) and mirrors the step if it crosses a limit; the
	/// mirrored position is not checked again. Example: at x 340 with direction 1 and amount 60,
	/// the result 400 passes 365, so 280 is returned.
	/// </summary>
	float GetNextXPosition(float currentXPosition, int direction,  int minAmountX, int maxAmountX) {

		float amount = Random.Range(minAmountX, maxAmountX);
		float pos = currentXPosition + (direction * amount);

		if(pos > rightXLimit) {
			direction *= -1;
			pos = currentXPosition + (direction * amount);

		} else if(pos < leftXLimit) {
			direction *= -1;
			pos = currentXPosition + (direction * amount);
		}

		return pos;
	}

	void SetPeacockIdle() {
		peacockStatus = PeacockStatus.IDLE;

		// Passes the previous idle index, -1 at start, when choosing the next clip number.
		currentIdle = Utils.RandomRangeExcept(1,5,currentIdle);

		peacockAnimator.Play("PeacockIdle-" + currentIdle);
	}

	/// <summary>
	/// In a win the bird stays unclickable and in the FLYING state, so CheckForSafeWin can take
	/// over.
	/// </summary>
	void onBirdFinishFly() {
		isBirdFlying = false;

		if(!isForceWinSituation) {
			isClicable = true;
			SetPeacockIdle();
		}
	}

}
