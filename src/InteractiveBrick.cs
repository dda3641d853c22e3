/*
 * Handles one clickable brick of the wall puzzle. Its grid position is parsed from the object
 * name. Mouse or gamepad input toggles it between ACTIVE and INACTIVE, plays press or release
 * clips and sounds, and reports each press to BricksController, which also hears of feathers
 * touching its trigger. The controller calls back to show number sprites or hint flashes, or to
 * block or disable the brick; a blocked brick ignores presses. Press and release also queue
 * BrickInteractionEvents.
 */
using UnityEngine;
using DG.Tweening;

public class InteractiveBrick : MonoBehaviour {

	public RuntimeAnimatorController brickAnimator;
	public AnimatorOverrideController[] animators;
	public Sprite[] numberSprites;
	public SpriteRenderer hintNumberSprite;
	public SpriteRenderer solutionHintSprite;
	public Sprite brickHundidoSpirte;

	public GameObject rollOverGameObject;
	public GameObject selectedGameObject;
	GameObject hint;
	ShowHint hintCode;
	private enum BrickState {
		ACTIVE,
		INACTIVE
	}


	BrickState currentBrickState = BrickState.INACTIVE;

	string column;
	string row;

	int columnINT, rowINT;

	public string aBrickPressed = "BrickPressed";
	public string aBrickReleased = "BrickReleased";

	SpriteRenderer spriteRenderer;

	Animator currentAnimator;

	public Sprite activeSprite;
	public Sprite inActiveSprite;

	int FORCE_DEACTIVATION_SECONDS;
	float SPEED;
	float DELAY;

	bool isBlocked;
	bool isBrickNumberActive;
	bool isSolutionHint;

	public bool allowedClick;
	
	// Use this for initialization
	void Awake () {

		SPEED = 1f;
		DELAY = 0f;
		allowedClick = true;

		// Expects a name of the form prefix_column_row; for example, Brick_3_4 gives column 3 and
		// row 4. Any other part count falls back to 1000, and non-numeric parts make int.Parse
		// throw.
		string name = gameObject.name;
		string[] parts = name.Split('_'); 
		
		if(parts.Length == 3)
		{
			column = parts[1];
			row = parts[2];
		}else {
			column = "1000";
			row = "1000";
		}

		columnINT = int.Parse(column);
		rowINT = int.Parse(row);

		FORCE_DEACTIVATION_SECONDS = 60;
		

		spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
		currentAnimator = gameObject.GetComponent<Animator>();
		
		hintNumberSprite.enabled = false;

		hint = gameObject.transform.Find("Hint").gameObject;
		hintCode = hint.GetComponent<ShowHint>();

		// isBlocked is still false here, so about three in four bricks get a randomly chosen
		// override controller.
		if(!isBlocked && Random.Range(0f,1f) > 0.25f) {
			currentAnimator.runtimeAnimatorController = animators[Random.Range(0, animators.Length)];
		}
		
	}
	
	void SetAlpha(SpriteRenderer sp, float a) {
		sp.color = new Color(sp.color.r, sp.color.g, sp.color.b, a);
	}

	void OnWallPuzzleComplete(WallPuzzleCompleteEvent e) {
		CancelInvoke("ForceDeactivateBrick");
	}

	void OnTriggerEnter2D(Collider2D other) {
		
		if(!BricksController.instance.isGameEnded) {
			// Only colliders carrying FeatherMovement count, and only before the game ends.
			if(other.GetComponent<FeatherMovement>() != null) {
			
				BricksController.instance.OnBrickCollided(columnINT, rowINT);

			}
		}
		
	}

	public void ShowSolutionHint() {

		//¿Ya está en marcha?
		if(!isSolutionHint) {
			isSolutionHint = true;
			solutionHintSprite.DOFade(1f, 0.5f);

			solutionHintSprite.DOFade(0f, 0.5f).SetDelay(0.5f).OnComplete(() => {isSolutionHint = false;});
		}
		
	}

	public void OnMouseUp() {

        // The release event is queued even when the game has ended or the brick is blocked.
        EventManager.Instance.QueueEvent(new BrickInteractionEvent(BrickInteractionType.RELEASE));
    
		if(!BricksController.instance.isGameEnded && allowedClick) {

			if (isBlocked) {
				return;
			}

			Debug.LogError("Apretamos el brick, lo cambiamos de estado!");
		
			BricksController.instance.BrickPressed(columnINT, rowINT);

			ToggleState();

		}
	}

	/// <summary>
	/// Gamepad clicks run press and release back to back in one call.
	/// </summary>
	public void ClickBrickFromGamePad() {
		PreSelectBrick();
		PostSelectBrick();
	}

	public void OnMouseDown()
    {
        PreSelectBrick();
    }

    private void PreSelectBrick()
    {
        EventManager.Instance.QueueEvent(new BrickInteractionEvent(BrickInteractionType.PRESS));

        // Re-enables clicking and tells the controller this brick is pre-selected before the
        // matching release.
        allowedClick = true;
        BricksController.instance.BrickPreSelected(this);
    }

    private void PostSelectBrick()
    {
        if (!BricksController.instance.isGameEnded)
        {
            EventManager.Instance.QueueEvent(new BrickInteractionEvent(BrickInteractionType.RELEASE));

            if (isBlocked)
            {
                return;
            }

            BricksController.instance.BrickPressed(columnINT, rowINT);

            ToggleState();

        }
    }

    void OnMouseEnter() {
		DoRollOver();
	}

	void OnMouseExit() {
		DoRollOut();
	}

	/// <summary>
	/// Forces INACTIVE without sound and reports a press to the controller; OnWallPuzzleComplete
	/// cancels a pending invoke of it.
	/// </summary>
	void ForceDeactivateBrick() {
		// FORZAMOS EL DESACTIVAR EL BRICK!

		if(!BricksController.instance.isGameEnded) {
			
			currentBrickState = BrickState.INACTIVE;

			// Layer -1 and normalized time 0 restart the clip from its beginning.
			currentAnimator.Play(aBrickReleased, -1, 0);

			BricksController.instance.BrickPressed(columnINT, rowINT);

		}
		
	}

	void PlaySafeSound(string soundID, float pitch) {
		if(GeneralAudioHolder.instance != null) {
			
			GeneralAudioHolder.instance.PlayEffect(soundID, 1f, false, pitch);
		}
	}

	public void DoRollOver() {
		if(!BricksController.instance.isGameEnded) {
			selectedGameObject.SetActive(true);
		}
	}

	public void DoRollOut() {
		
		selectedGameObject.SetActive(false);
	}
	

	public void OnAnimationReleasedEnded() {
		
		BricksController.instance.OnAnimationBrickReleasedEnded(this);
	}

	/// <summary>
	/// Only a brick that is not ACTIVE flashes, using the red sprite because hintNum is 0.
	/// </summary>
	public void ShowHint() {
		if(currentBrickState != BrickState.ACTIVE) {
			hintCode.DoShowHint(0);			
		}
		
	}

	public void ForceShowHint(int numHints, Sprite specialHint = null) {
		
		hintNumberSprite.enabled = true;

		if(specialHint != null) {
			hintNumberSprite.sprite = specialHint;
		}else {
			// numHints is 1-based, so 1 picks the first sprite; 0 is out of range unless a special
			// sprite is given.
			hintNumberSprite.sprite = numberSprites[numHints-1];
		}
		
		

		SetAlpha(hintNumberSprite, 0);

		isBrickNumberActive = true;
		hintNumberSprite.DOFade(1, SPEED).SetDelay(DELAY);
	}

	public void ForcePressedState() {
		currentAnimator.enabled = true;
		currentAnimator.Play (aBrickPressed, -1, 0);
	}

	public void ToggleState() {

		if(currentBrickState == BrickState.ACTIVE) {
			currentBrickState = BrickState.INACTIVE;

			currentAnimator.Play(aBrickReleased, -1, 0);
			float pitch = Random.Range(0.9f, 1.0f);
			
			PlaySafeSound("puzzle_peacock_brick_slide_2", pitch);

			Debug.Log("PASAMOS A INACTIVO");
			
		}else {
			currentBrickState = BrickState.ACTIVE;
			currentAnimator.Play(aBrickPressed, -1, 0);

			float pitch = Random.Range(0.9f, 1.0f);
			
			PlaySafeSound("puzzle_peacock_brick_slide_1", pitch);

			Debug.Log("PASAMOS A ACTIVO");
		}

	}

	public void SetBrickNumber(int numberValue, float delay = 0) {

		if(numberValue > 0) {
			float alpha = GetAlphaText(numberValue);

			hintNumberSprite.enabled = true;
			hintNumberSprite.sprite = numberSprites[numberValue-1];

			SetAlpha(hintNumberSprite, 0);

			isBrickNumberActive = true;


			// The check inside the delayed call means an UnsetBrickNumber issued during the delay
			// stops the fade-in.
			DOVirtual.DelayedCall(delay, ()=> {
				if(isBrickNumberActive) {
					hintNumberSprite.DOFade(1, SPEED);
				}

			});
		}
	}

	void ForceUnsetBrickNumber() {
		UnsetBrickNumber();
	}

	public void UnsetBrickNumber() {
		isBrickNumberActive = false;
		hintNumberSprite.DOFade(0, SPEED);
	}

	float GetAlphaText(float numberValue) {
		
		// Maps 1 to 6 onto about 0.58 to 1.0; for example, 3 gives 0.5 + 0.5 × 0.5 = 0.75.
		float alpha = 0.5f + (((numberValue / 6)) * 0.5f);

		return alpha;
	}

	public void colorRed() {
	}

	public void SetHintCollindant(float delay = 0, int hintNum = 0) {
		hintCode.DoShowHint(delay, hintNum);
	}

	public void BlockBrick() {
		spriteRenderer.sprite = brickHundidoSpirte;
		isBlocked = true;		
		currentAnimator.enabled = false;
	}

	/// <summary>
	/// Unlike BlockBrick, keeps the sprite but turns off the collider, so no mouse or trigger
	/// events reach this brick.
	/// </summary>
	public void DisableBrick() {
		isBlocked = true;		
		currentAnimator.enabled = false;
		gameObject.GetComponent<BoxCollider2D>().enabled = false;
	} 

	public void DoSelect() {
		rollOverGameObject.SetActive(true);
	}

	public void DoUnSelect() {
		rollOverGameObject.SetActive(false);
	}

    public void ChangeSprite(Sprite blockedSprite)
    {
		spriteRenderer.sprite = blockedSprite;
    }
}
