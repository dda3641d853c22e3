/*
 * Shows a mood as four coloured liquid meters, each an Animator playing one of four level states,
 * with an overlay image used for transitions. Mood names are looked up in an inspector-filled
 * table that gives a level for each colour. A changed level waits a random 0.3 to 0.8 seconds,
 * tweens its overlay to white, switches the Animator state once the overlay is opaque, then fades
 * the overlay to clear, so the four meters change at staggered times. On enable, the stored levels
 * are replayed without a transition, and the flow controller's status is applied if it differs
 * from the last one shown.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class LiquidsController : MonoBehaviour
{
	public Animator redAnimator;
	public Animator yellowAnimator;
	public Animator blackAnimator;
	public Animator blueAnimator;
	public Image redTransitionImage;
	public Image yellowTransitionImage;
	public Image blackTransitionImage;
	public Image blueTransitionImage;
	public Text liquidsLabelText;

	private enum LiquidColor
	{
		Red,
		Yellow,
		Black,
		Blue
	}

	private enum LiquidState
	{
		Level0,
		Level1,
		Level2,
		Level3
	}

	static readonly int hashedLevel0 = Animator.StringToHash ("Level0");
	static readonly int hashedLevel1 = Animator.StringToHash ("Level1");
	static readonly int hashedLevel2 = Animator.StringToHash ("Level2");
	static readonly int hashedLevel3 = Animator.StringToHash ("Level3");

	/// <summary>
	/// One entry per mood, keyed by its moodName.
	/// </summary>
	public MoodConfiguration[] moodConfiguration = new MoodConfiguration[38];
	private Dictionary<string, MoodConfiguration> moodDictionary;

	static readonly Color transitionColor = Color.white;

	/// <summary>
	/// Last level requested for each colour; these start zero-initialised, so every meter begins at
	/// Level0.
	/// </summary>
	LiquidState redState;
	LiquidState yellowState;
	LiquidState blackState;
	LiquidState blueState;

	string currentStatus = string.Empty;

	private float MIN_RANDOM_OFFSET = 0.3f;
	private float MAX_RANDOM_OFFSET = 0.8f;
	private float TRANSITION_DURATION = 0.3f;

	void Awake()
	{
		// Dictionary.Add throws on a repeated moodName, so mood names must be unique.
		moodDictionary = new Dictionary<string, MoodConfiguration>(moodConfiguration.Length);
		for (int i = 0; i < moodConfiguration.Length; i++)
		{
			moodDictionary.Add(moodConfiguration[i].moodName, moodConfiguration[i]);
		}
	}

	void OnEnable()
	{
		// Restarts each meter at its stored level with no delay or overlay, so a re-enabled meter
		// shows the state it last had.
		SetLiquid(LiquidColor.Red, redState, false);
		SetLiquid(LiquidColor.Yellow, yellowState, false);
		SetLiquid(LiquidColor.Black, blackState, false);
		SetLiquid(LiquidColor.Blue, blueState, false);

		if (currentStatus != FlowController.instance.statusString)
		{
			currentStatus = FlowController.instance.statusString;
			SetStatus(currentStatus);	
		}
	}

	public void SetStatus(string status)
	{
		MoodConfiguration moodConfig;
		// An unknown status is ignored: no level changes and no sound plays.
		if (moodDictionary.ContainsKey(status))
		{
			moodConfig = moodDictionary[status];

			SetLiquid(LiquidColor.Red, (LiquidState)moodConfig.redLevel);
			SetLiquid(LiquidColor.Yellow, (LiquidState)moodConfig.yellowLevel);
			SetLiquid(LiquidColor.Black, (LiquidState)moodConfig.blackLevel);
			SetLiquid(LiquidColor.Blue, (LiquidState)moodConfig.blueLevel);

			// The integer overload of Random.Range excludes its maximum, so this picks one of
			// mood_change_1 to mood_change_3.
			string statusSound = "mood_change_" + UnityEngine.Random.Range(1, 4);
			GeneralAudioHolder.instance.PlayEffect(statusSound);
		}
	}

	private void SetLiquid(LiquidColor color, LiquidState state, bool showTransition = true)
	{
		float transitionDelay = showTransition ? UnityEngine.Random.Range(MIN_RANDOM_OFFSET, MAX_RANDOM_OFFSET) : 0;

		switch (color)
		{
			case LiquidColor.Red:
				// With a transition, an unchanged level is skipped; without one, the state is
				// always replayed.
				if (redState != state || !showTransition)
				{
					redState = state;
					StartCoroutine(ChangeStateDelayed(redAnimator, redTransitionImage, state, transitionDelay, showTransition));
				}
				break;
			case LiquidColor.Yellow:
				if (yellowState != state || !showTransition)
				{
					yellowState = state;
					StartCoroutine(ChangeStateDelayed(yellowAnimator, yellowTransitionImage, state, transitionDelay, showTransition));
				}
				break;
			case LiquidColor.Black:
				if (blackState != state || !showTransition)
				{
					blackState = state;
					StartCoroutine(ChangeStateDelayed(blackAnimator, blackTransitionImage, state, transitionDelay, showTransition));
				}
				break;
			case LiquidColor.Blue:
				if (blueState != state || !showTransition)
				{
					blueState = state;
					StartCoroutine(ChangeStateDelayed(blueAnimator, blueTransitionImage, state, transitionDelay, showTransition));
				}
				break;
			default:
				break;
		}
	}

	IEnumerator ChangeStateDelayed(Animator currentAnimator, Image transitionImage, LiquidState state, float delayTime, bool showTransition)
	{
		if (!showTransition)
		{
			ChangeAnimation(currentAnimator, transitionImage, state, showTransition);
		}
		else
		{
			yield return new WaitForSeconds(delayTime);

			// The Animator switch runs only when the white tween completes, which hides the jump
			// behind the opaque overlay.
			transitionImage.DOColor(transitionColor, TRANSITION_DURATION).OnComplete(() =>
			{
				ChangeAnimation(currentAnimator, transitionImage, state, showTransition);
			});
		}
	}

	/// <summary>
	/// Flashes every overlay white and back to clear at random offsets, without changing any level.
	/// </summary>
	public void DoWarningOnly()
	{
		DoAnimationOnlyAt(redTransitionImage);
		DoAnimationOnlyAt(yellowTransitionImage);
		DoAnimationOnlyAt(blackTransitionImage);
		DoAnimationOnlyAt(blueTransitionImage);
	}

	void DoAnimationOnlyAt(Image transitionImage)
	{
		float offSet = UnityEngine.Random.Range(MIN_RANDOM_OFFSET, MAX_RANDOM_OFFSET);
		transitionImage.DOColor(transitionColor, TRANSITION_DURATION).SetDelay(offSet).OnComplete(() =>
			{
				AnimateColorBack(transitionImage);
			});
	}

	void AnimateColorBack(Image transitionImage)
	{
		transitionImage.DOColor(Color.clear, TRANSITION_DURATION);
	}

	void ChangeAnimation(Animator currentAnimator, Image transitionImage, LiquidState state, bool showTransition)
	{

        // A level outside 0 to 3 from the mood table matches no case, so the Animator keeps its
        // state while the overlay still fades back.
        switch (state)
        {
            case LiquidState.Level0:
                // Layer -1 with normalized time 0 restarts the state from its beginning, even if
                // it is already playing.
                currentAnimator.Play(hashedLevel0, -1, 0);
                break;
            case LiquidState.Level1:
                currentAnimator.Play(hashedLevel1, -1, 0);
                break;
            case LiquidState.Level2:
                currentAnimator.Play(hashedLevel2, -1, 0);
                break;
            case LiquidState.Level3:
                currentAnimator.Play(hashedLevel3, -1, 0);
                break;
        }

		if (showTransition)
		{
			AnimateColorBack(transitionImage);
		}
	}
}
