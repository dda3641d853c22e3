/*
 * Drives a two-sided puzzle in which the player slides the front, back and handler pieces of a
 * left and a right light up and down until each front piece lines up with its target height. Awake
 * records the starting heights and hooks a bypass event. FixedUpdate then runs an automatic
 * demonstration that slides both sides; when it ends, it registers a touch pan gesture and lets
 * Update take over. Each drag, stick tilt or pan goes through RotateLightLeft or RotateLightRight,
 * which move and clamp the pieces, and releasing input calls CheckWin to snap sides that are close
 * enough. Once both sides are done, DoWin plays the win effects and, after two delays, queues a
 * PuzzleEndEvent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using InControl;
using DG.Tweening;

[System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "InconsistentNaming")]
public class ControllerPuzzle01 : MonoBehaviour
{
    /// <summary>
    /// Scales every vertical offset applied to the pieces; the demonstration uses the inspector
    /// value, and DoSetupInteraction lowers it to 0.25 before player input starts.
    /// </summary>
    public float speed = 2f;
    public float stickMovementSpeed = 8f;

    /// <summary>
    /// The back piece moves opposite to the front by this factor, and the handler moves with the
    /// front by the next one, so one input shifts all three pieces in a fixed ratio.
    /// </summary>
    private float speed_back_multiplier = 2.45283f;
    private float speed_handler_multiplier = 0.490566f;

    /// <summary>
    /// Clamp limits are taken from the left pieces' starting local heights in Awake and are used
    /// for both sides; front_y and handler_y hold the negated start heights, back_y the plain one.
    /// </summary>
    private float front_y;
    private float back_y;
    private float handler_y;

    /// <summary>
    /// Set by CheckWin once a side snaps into place; a done side ignores further input and keeps
    /// its alpha on release.
    /// </summary>
    private bool left_done;
    private bool right_done;

    public float win_threshold = 1f;

    public float alpha_fades_timing = 0.5f;
    public float clamp_good_playing = 0.3f;
    public float clamp_bad_playing = 1f;

    public Transform left_front;
    public Transform left_back;
    public Transform left_handler;

    // left
    public float left_win_local_y = 15.5f;
    public float left_front_final = 16.5f;
    public float left_back_final = -39f;

    public Transform right_front;
    public Transform right_back;
    public Transform right_handler;

    public HalfFluorescent resolve_left;
    public HalfFluorescent resolve_right;

    AlphaFade alpha_fade;

    private AlphaBlink alpha_blink;

    public float right_win_local_y = -11.83f;
    public float right_front_final = -12.5f;
    public float right_back_final = 31f;

    private bool tutorialActive = true;

    private bool leftTutorialActive;

    /// <summary>
    /// Height in world units that a front piece must pass during the demonstration before its speed
    /// starts to decay; it is recomputed in Awake.
    /// </summary>
    int K_TUTORIAL_MARGIN_ARRIVAL = Mathf.RoundToInt(30 * PerfectPixel.scale);

	private float right_front_y;
	private float right_back_y;
	private float right_handler_y;
	
	private float yCurrentFront;
	private float yCurrentBack;
	private float yCurrentHandler;

    private GameObject puzzleHint;
    /// <summary>
    /// Seconds of play without a correct side before the hint animation replays; currentHint counts
    /// up in Update and is reset when a side snaps.
    /// </summary>
    private int hintMaxTime;
    private float currentHint;
    private GAF.Core.GAFMovieClip hintMovieClip;

    private float yFrontInitial;
    private float yBackInitial;
    private float yHandlerInitial;

    private float yDestFront;
    private float yDestBack;
    private float yDestHandler;

    private float amount = 42.9f;
    private float vel = 2;

    private float leftTransitionSpeed;
    private float rightTransitionSpeed;

    /// <summary>
    /// Seconds a side keeps decaying after passing the margin before the demonstration moves on;
    /// the counter currentTimeToFadeTutorial is shared by both sides.
    /// </summary>
    private float timeToFadeTutorial;
    private float currentTimeToFadeTutorial;

    /// <summary>
    /// Delay in seconds before the demonstration starts moving anything.
    /// </summary>
    private float waitTutorialTimeSpan;
    private float currentWaitTutorial;

    private bool leftTutorialToFade;
    private bool leftTutorialStarted;

    private bool rightTutorialToFade;
    private bool rightTutorialActive;
    private bool rightTutorialStarted;

    /// <summary>
    /// Per-step factor applied to a side's demonstration speed once it is past the margin.
    /// </summary>
    private float decreaseSpeed;
    
    private const float K_TRANSITION_SPEED = 6;

    private void Awake()
    {
        alpha_blink = transform.GetComponent<AlphaBlink>();

        // front_y and handler_y are negated here. So if the left front starts at local y -20,
        // front_y is 20 and RotateLightLeft keeps the front between -20 and 20.
        front_y = -left_front.localPosition.y;
        back_y = left_back.localPosition.y;
        handler_y = -left_handler.localPosition.y;
        yFrontInitial = left_front.localPosition.y;
        yBackInitial = left_back.localPosition.y;
        yHandlerInitial = left_handler.localPosition.y;

        leftTransitionSpeed = K_TRANSITION_SPEED;
        rightTransitionSpeed = K_TRANSITION_SPEED;
        
        K_TUTORIAL_MARGIN_ARRIVAL = Mathf.RoundToInt(30 * PerfectPixel.scale);
        
        currentTimeToFadeTutorial = 0;
        decreaseSpeed = 0.88f;

        yCurrentFront = front_y;
        yCurrentBack = back_y;
        yCurrentHandler = handler_y;

        yDestFront = 16.4f;
        yDestBack = -39f;
        yDestHandler = (yHandlerInitial + amount) * speed_handler_multiplier;

        right_front_y = -right_front.localPosition.y;
        right_back_y = right_back.localPosition.y;
        right_handler_y = -right_handler.localPosition.y;

        hintMaxTime = 300000;
        currentHint = 0;

        // Needs an object tagged puzzle01Hint in the scene; its clip is held on frame 1 until the
        // hint timer plays it.
        puzzleHint = GameObject.FindGameObjectWithTag("puzzle01Hint").gameObject;
        hintMovieClip = puzzleHint.GetComponent<GAF.Core.GAFMovieClip>();
        hintMovieClip.gotoAndStop(1);

        timeToFadeTutorial = 0.5f;

        waitTutorialTimeSpan = 0.5f;
        currentWaitTutorial = 0.0f;

        tutorialActive = true;

        leftTutorialToFade = false;
        leftTutorialStarted = false;
        leftTutorialActive = false;

        rightTutorialToFade = false;
        rightTutorialActive = false;
        rightTutorialStarted = false;

        firstInteractionDone = false;

        // Paired with RemoveListener in OnDestroy; a bypass event wins at once through DoWin
        // without checking either side.
        EventManager.Instance.AddListener<BypassPuzzleEvent>(OnBypassPuzzleEvent);
    }

    private void OnBypassPuzzleEvent(BypassPuzzleEvent e)
    {
        DoWin();
    }

    private TKPanRecognizer pan_recognizer;
    /// <summary>
    /// Called once when the demonstration finishes, so touch input is only registered after it;
    /// speed drops to 0.25 for player moves.
    /// </summary>
    private void DoSetupInteraction()
    {
        speed = 0.25f;

        pan_recognizer = new TKPanRecognizer(0.5f);

        pan_recognizer.gestureRecognizedEvent += r =>
        {
            // The pan's start point picks the side. A pan that starts in the left half of the
            // screen moves the left light for as long as it continues, even if the finger crosses
            // the middle.
            if (pan_recognizer.startPoint.x < Screen.width / 2 && !left_done)
            {
                RotateLightLeft(pan_recognizer.deltaTranslation.y);
            }
            else if (pan_recognizer.startPoint.x >= Screen.width / 2 && !right_done)
            {
                RotateLightRight(pan_recognizer.deltaTranslation.y);
            }
        };

        pan_recognizer.gestureCompleteEvent += r =>
        {

        };

        TouchKit.addGestureRecognizer(pan_recognizer);
    }

    private void OnDestroy()
    {
        // pan_recognizer is only assigned once DoSetupInteraction has run.
        TouchKit.removeGestureRecognizer(pan_recognizer);
        EventManager.Instance.RemoveListener<BypassPuzzleEvent>(OnBypassPuzzleEvent);
    }

    /// <summary>
    /// Moves the left pieces by y times speed, with the back going the opposite way, then clamps
    /// the front to the range from -front_y to front_y. At the upper limit the back and handler are
    /// set to the negation of their starting local heights; at the lower limit they return to their
    /// starting heights. This keeps the three pieces consistent at both ends.
    /// </summary>
    private void RotateLightLeft(float y)
    {
        left_front.position += new Vector3(0, y) * speed;
        
        left_back.position -= new Vector3(0, y) * speed * speed_back_multiplier;
        left_handler.position += new Vector3(0, y) * speed * speed_handler_multiplier;

        CheckLeft(false);

        if (left_front.localPosition.y > front_y)
        {
            left_front.localPosition = new Vector2(left_front.localPosition.x, front_y);

            left_back.localPosition = new Vector2(left_back.localPosition.x, -back_y);
            left_handler.localPosition = new Vector2(left_handler.localPosition.x, handler_y);
        }
        else if (left_front.localPosition.y < -front_y)
        {
            left_front.localPosition = new Vector2(left_front.localPosition.x, -front_y);

            left_back.localPosition = new Vector2(left_back.localPosition.x, back_y);
            left_handler.localPosition = new Vector2(left_handler.localPosition.x, -handler_y);
        }


        CheckInteraction();
    }

    /// <summary>
    /// Same as RotateLightLeft for the right pieces, clamped with the limits measured from the left
    /// pieces in Awake.
    /// </summary>
    private void RotateLightRight(float y)
    {
        right_front.position += new Vector3(0, y) * speed;
        right_back.position -= new Vector3(0, y) * speed * speed_back_multiplier;
        right_handler.position += new Vector3(0, y) * speed * speed_handler_multiplier;

        CheckRight(false);

        if (right_front.localPosition.y > front_y)
        {
            right_front.localPosition = new Vector2(right_front.localPosition.x, front_y);

            right_back.localPosition = new Vector2(right_back.localPosition.x, -back_y);
            right_handler.localPosition = new Vector2(right_handler.localPosition.x, handler_y);
        }
        else if (right_front.localPosition.y < -front_y)
        {
            right_front.localPosition = new Vector2(right_front.localPosition.x, -front_y);


            right_back.localPosition = new Vector2(right_back.localPosition.x, back_y);
            right_handler.localPosition = new Vector2(right_handler.localPosition.x, -handler_y);
        }

        CheckInteraction();
    }

    private bool firstInteractionDone;
    /// <summary>
    /// Queues PuzzleStartInteractionEvent once, on the first player move of either side.
    /// </summary>
    private void CheckInteraction()
    {
        if (!firstInteractionDone)
        {
            EventManager.Instance.QueueEvent(new PuzzleStartInteractionEvent());
            firstInteractionDone = true;
        }
    }

    /// <summary>
    /// Runs from FixedUpdate while tutorialActive. After the initial wait it half-fades both sides
    /// in and moves both upward at K_TRANSITION_SPEED. Once a front passes the margin, its speed is
    /// multiplied by 0.88 each step, so after ten steps 6 becomes about 1.67; after
    /// timeToFadeTutorial more seconds that side fades out. The right side finishing ends the
    /// demonstration and calls DoSetupInteraction.
    /// </summary>
    private void doTutorialMovement()
    {
        if (currentWaitTutorial < waitTutorialTimeSpan)
        {
            currentWaitTutorial += Time.deltaTime;
            return;
        }

        if (!leftTutorialStarted)
        {
            leftTutorialStarted = true;
            leftTutorialActive = true;
            // These fades run once, guarded by the Started flags, so the half fade is not
            // restarted every step.
            StartCoroutine(FadeTo(0.5f, alpha_fades_timing, left_front.GetComponent<SpriteRenderer>()));
            StartCoroutine(FadeTo(0.5f, alpha_fades_timing, left_back.GetComponent<SpriteRenderer>()));
        }
        if (!rightTutorialStarted)
        {
            rightTutorialStarted = true;
            rightTutorialActive = true;
            StartCoroutine(FadeTo(0.5f, alpha_fades_timing, right_front.GetComponent<SpriteRenderer>()));
            StartCoroutine(FadeTo(0.5f, alpha_fades_timing, right_back.GetComponent<SpriteRenderer>()));
        }

        if (leftTutorialActive)
        {
            left_front.position += new Vector3(0, leftTransitionSpeed) * speed;

            left_back.position -= new Vector3(0, leftTransitionSpeed) * speed * speed_back_multiplier;
            left_handler.position += new Vector3(0, leftTransitionSpeed) * speed * speed_handler_multiplier;

            if (left_front.position.y > K_TUTORIAL_MARGIN_ARRIVAL)
            {
                leftTransitionSpeed *= decreaseSpeed;

                if (!leftTutorialToFade)
                {
                    leftTutorialToFade = true;
                }
            }

            if (leftTutorialToFade)
            {
                // The shared timer also advances in the right branch during the same step when
                // both sides are fading, so each branch counts it up.
                if (currentTimeToFadeTutorial >= timeToFadeTutorial)
                {
                    leftTutorialActive = false;
                    StartCoroutine(FadeTo(0, alpha_fades_timing, left_front.GetComponent<SpriteRenderer>()));
                    StartCoroutine(FadeTo(0, alpha_fades_timing, left_back.GetComponent<SpriteRenderer>()));
                    // rightTutorialActive was already set when the demonstration started; the left
                    // speed and the shared timer are reset here.
                    rightTutorialActive = true;
                    leftTransitionSpeed = K_TRANSITION_SPEED;
                    currentTimeToFadeTutorial = 0;
                    yCurrentFront = right_front_y;
                    yCurrentBack = right_back_y;
                    yCurrentHandler = right_handler_y;
                }
                else
                {
                    currentTimeToFadeTutorial += Time.deltaTime;
                }
            }
        }

        if (rightTutorialActive)
        {
            right_front.position += new Vector3(0, rightTransitionSpeed) * speed;

            right_back.position -= new Vector3(0, rightTransitionSpeed) * speed * speed_back_multiplier;
            right_handler.position += new Vector3(0, rightTransitionSpeed) * speed * speed_handler_multiplier;

            if (right_front.position.y > K_TUTORIAL_MARGIN_ARRIVAL)
            {
                rightTransitionSpeed *= decreaseSpeed;

                if (!rightTutorialToFade)
                {
                    rightTutorialToFade = true;
                    // Resets the timer shared with the left side, so both count from zero from
                    // here.
                    currentTimeToFadeTutorial = 0;
                }
            }

            if (rightTutorialToFade)
            {
                if (currentTimeToFadeTutorial >= timeToFadeTutorial)
                {
                    rightTutorialActive = false;
                    tutorialActive = false;
                    StartCoroutine(FadeTo(0, alpha_fades_timing, right_front.GetComponent<SpriteRenderer>()));
                    StartCoroutine(FadeTo(0, alpha_fades_timing, right_back.GetComponent<SpriteRenderer>()));
                    DoSetupInteraction();
                }
                else
                {
                    currentTimeToFadeTutorial += Time.deltaTime;
                }
            }
        }
    }

    private void FixedUpdate()
    {
        if (tutorialActive)
        {
            doTutorialMovement();
        }
    }

	// Update is called once per frame
	void Update ()
	{
	    // Player input is ignored until the demonstration has finished.
	    if (tutorialActive) return;

	    // A stick press or release counts like a mouse press or release, so the lighting and win
	    // checks below also work for gamepads.
	    bool mouse_down = (Input.GetMouseButtonDown(0) ||
	                       InputController.instance.WasPressedInput(InputControlType.RightStickY) ||
                           InputController.instance.WasPressedInput(InputControlType.LeftStickY));


        bool mouse_up = (Input.GetMouseButtonUp(0) ||
	                     InputController.instance.WasReleasedInput(InputControlType.RightStickY) ||
                         InputController.instance.WasReleasedInput(InputControlType.LeftStickY));

        // Stick moves are scaled by frame time. A tilt of 0.5 with stickMovementSpeed 8 at 0.016 s
        // gives 0.064, which RotateLightRight multiplies by speed 0.25 into 0.016 world units for
        // the front.
        float right_stick_input = InputController.instance.GetValueForInput(InputControlType.RightStickY);
	    if (right_stick_input != 0.0f && !right_done)
	    {
	        RotateLightRight(right_stick_input * stickMovementSpeed * Time.deltaTime);
	    }
	    
	    float left_stick_input = InputController.instance.GetValueForInput(InputControlType.LeftStickY);
	    if (left_stick_input != 0.0f && !left_done)
	    {
	        RotateLightLeft(left_stick_input * stickMovementSpeed * Time.deltaTime);
	    }

	    if (mouse_down)
	    {
	        bool left_input;
	        bool right_input;

	        // If either stick is tilted, only the tilted sides light up; otherwise the mouse
	        // position picks the left or right half of the screen.
	        bool used_joystick = (Mathf.Abs(left_stick_input) + Mathf.Abs(right_stick_input)) > 0f;
	        if (used_joystick)
	        {
	            left_input = left_stick_input != 0.0f;
	            right_input = right_stick_input != 0.0f;
	        }
	        else
	        {
	            left_input = Input.mousePosition.x <
	                                 Screen.width/2;
	            right_input = Input.mousePosition.x >=
	                              Screen.width/2;
	        }

	        if (left_input && !left_done)
	        {
	            StartCoroutine(FadeTo(1.0f, alpha_fades_timing, left_front.GetComponent<SpriteRenderer>()));
	            StartCoroutine(FadeTo(1.0f, alpha_fades_timing, left_back.GetComponent<SpriteRenderer>()));
	        }
	        if (right_input && !right_done)
	        {
	            StartCoroutine(FadeTo(1.0f, alpha_fades_timing, right_front.GetComponent<SpriteRenderer>()));
	            StartCoroutine(FadeTo(1.0f, alpha_fades_timing, right_back.GetComponent<SpriteRenderer>()));
	        }
	    }

	    if (mouse_up)
        {
			// CheckWin runs before the fades, so a side that snaps on this release is already done
			// and keeps full alpha instead of fading out.
			CheckWin();

            if (!left_done)
            {
	            StartCoroutine(FadeTo(0.0f, alpha_fades_timing, left_front.GetComponent<SpriteRenderer>()));
	            StartCoroutine(FadeTo(0.0f, alpha_fades_timing, left_back.GetComponent<SpriteRenderer>()));
			}

            if (!right_done)
            {
	            StartCoroutine(FadeTo(0.0f, alpha_fades_timing, right_front.GetComponent<SpriteRenderer>()));
	            StartCoroutine(FadeTo(0.0f, alpha_fades_timing, right_back.GetComponent<SpriteRenderer>()));
			}
		}

        // currentHint is in seconds from Time.deltaTime, compared with hintMaxTime.
        if (currentHint >= hintMaxTime)
        {
            hintMovieClip.gotoAndPlay(1);
            currentHint = 0;
        }
        else
        {
            currentHint += Time.deltaTime;
        }

        // Runs on every frame that CheckBaypassPuzzle returns true, and each call starts another
        // SetDelayedPuzzleWin coroutine.
        if (GameSettings.instance != null && GameSettings.instance.CheckBaypassPuzzle())
        {
            fadeInEndPuzzleCompleted();
        }

	}

	/// <summary>
	/// With final_position false it does nothing and returns false. With true, the front must lie
	/// strictly within win_threshold of left_win_local_y. With threshold 1 and target 15.5, a front
	/// at 15.0 snaps the front to 16.5 and the back to -39, while 14.4 fails. The handler is not
	/// moved.
	/// </summary>
	bool CheckLeft(bool final_position)
	{
		if (final_position)
		{
			if (Mathf.Abs(left_front.localPosition.y - left_win_local_y) < win_threshold)
			{
				left_front.localPosition = new Vector2(left_front.localPosition.x, left_front_final);
				left_back.localPosition = new Vector2(left_back.localPosition.x, left_back_final);
                GeneralAudioHolder.instance.PlayEffect("puzzle_light_correct_side", 1f, false, 1f);
				currentHint = 0;
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Right-side counterpart of CheckLeft, using the right target and final heights.
	/// </summary>
	bool CheckRight(bool final_position)
	{
		if (final_position)
		{
			if (Mathf.Abs(right_front.localPosition.y - right_win_local_y) < win_threshold)
			{
				right_front.localPosition = new Vector2(right_front.localPosition.x, right_front_final);
				right_back.localPosition = new Vector2(right_back.localPosition.x, right_back_final);

                GeneralAudioHolder.instance.PlayEffect("puzzle_light_correct_side", 1f, false, 1f);
				currentHint = 0;
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Only unfinished sides are checked, so a snapped side stays snapped; was_won keeps DoWin from
	/// firing again once both were already done.
	/// </summary>
	void CheckWin()
	{
		bool was_won = left_done && right_done;
		if (!left_done)
			left_done = CheckLeft(true);
		if(!right_done)
			right_done = CheckRight(true);
		if(!was_won && left_done && right_done)
		{
			DoWin();
		}
	}

    /// <summary>
    /// Starts the blink and fluorescent win effects, then waits alpha_blink.winFadeTime seconds
    /// before fadeInEndPuzzleCompleted, which adds two more seconds before PuzzleEndEvent is
    /// queued.
    /// </summary>
    private void DoWin()
    {
        alpha_blink.DoWin();

        resolve_left.DoWin();
        resolve_right.DoWin();

        GeneralAudioHolder.instance.PlayEffect("puzzle_light_win_sound", 1f, false, 1f);
        // Invoke looks the method up by name, so renaming fadeInEndPuzzleCompleted needs this
        // string changed too.
        Invoke("fadeInEndPuzzleCompleted", alpha_blink.winFadeTime);
    }

    private void fadeInEndPuzzleCompleted()
    {
        StartCoroutine(SetDelayedPuzzleWin(2f));
    }

    public IEnumerator SetDelayedPuzzleWin(float delay)
    {
        yield return new WaitForSeconds(delay);
        EventManager.Instance.QueueEvent(new PuzzleEndEvent(true, 1));
    }

    /// <summary>
    /// Lerps only alpha from its value at the start, keeping the current RGB. t grows by deltaTime
    /// / aTime each frame and the loop stops before t reaches 1. With aTime 0.5 and 0.1 s frames,
    /// alpha is set at t = 0, 0.2, 0.4, 0.6 and 0.8, so the last write is 80% of the way. Several
    /// fades started on one renderer run together and overwrite each other every frame.
    /// </summary>
    private IEnumerator FadeTo(float aValue, float aTime, SpriteRenderer sprite_renderer)
	{
		float alpha = sprite_renderer.color.a;
		for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / aTime)
		{
			Color newColor = new Color(sprite_renderer.color.r, sprite_renderer.color.g, sprite_renderer.color.b, Mathf.Lerp(alpha, aValue, t));
			sprite_renderer.color = newColor;
			yield return null;
		}
	}

	/// <summary>
	/// Same fade, then calls callback with true after the last step.
	/// </summary>
	private IEnumerator FadeTo(float aValue, float aTime, SpriteRenderer sprite_renderer, System.Action<bool> callback)
	{
		float alpha = sprite_renderer.color.a;
		for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / aTime)
		{
			Color newColor = new Color(sprite_renderer.color.r, sprite_renderer.color.g, sprite_renderer.color.b, Mathf.Lerp(alpha, aValue, t));
			sprite_renderer.color = newColor;
			yield return null;
		}
		callback(true);
	}
}
