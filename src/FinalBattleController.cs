using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using InControl;

/// <summary>
/// The final battle (puzzle 17), driven by the monster's animation events (MonsterEvents). Its rule,
/// taken from its helpers:
/// - One round per sentence of quinnSentences. Each round Quinn says the round's sentence in the
///   next bubble of the ring (a FinalBattleSequence over the bubbles; the bubbles already shown
///   slide up by the new one's height and dim), the reply button shows a random sentence of the
///   player's options (FinalBattleUserOptions), and the monster plays "Attack".
/// - A reply (the button, or the pad's Action1) before the attack lands makes the monster play
///   "Hurt"; when that animation ends (MonsterAnimationFinishedEvent) the next round starts. After
///   the last round the bubbles fly off, the win sound plays and PuzzleEndEvent(true, 17) is queued
///   2 s later.
/// - If the attack lands first (OnMonsterHitsGround while the reply is awaited), the monster plays
///   "TakeQuinn"; its MonsterTakesQuinnEvent clears the bubbles and the battle starts again from the
///   first round 2 s later.
/// - The debug bypass wins at once, as in the other puzzles.
/// </summary>
public class FinalBattleController : MonoBehaviour
{
	public static FinalBattleController instance;

	public Animator monsterAnimator;
	public FinalBattleBubbleText[] bubbles;
	public Button replyButton;
	public Text replyText;
	public string[] quinnSentences;
	public string[] replySentences;
	public float bubbleSpacing = 4;
	public float bubblesLeaveHeight = 60;

	FinalBattleSequence bubbleSequence;
	FinalBattleUserOptions userOptions;
	// Newest first.
	List<FinalBattleBubbleText> shownBubbles = new List<FinalBattleBubbleText>();
	int round;
	bool awaitingReply;
	bool isEnded;

	void Awake()
	{
		instance = this;
		bubbleSequence = new FinalBattleSequence(bubbles.Length);
		userOptions = new FinalBattleUserOptions();
		foreach (string sentence in replySentences)
			userOptions.AddOption(sentence);

		EventManager.Instance.AddListener<MonsterAnimationFinishedEvent>(OnMonsterAnimationFinished);
		EventManager.Instance.AddListener<MonsterTakesQuinnEvent>(OnMonsterTakesQuinn);
		EventManager.Instance.AddListener<BypassPuzzleEvent>(OnBypassPuzzleEvent);
	}

	void Start()
	{
		StartBattle();
	}

	void OnDestroy()
	{
		EventManager.Instance.RemoveListener<MonsterAnimationFinishedEvent>(OnMonsterAnimationFinished);
		EventManager.Instance.RemoveListener<MonsterTakesQuinnEvent>(OnMonsterTakesQuinn);
		EventManager.Instance.RemoveListener<BypassPuzzleEvent>(OnBypassPuzzleEvent);
	}

	void Update()
	{
		if (awaitingReply && InputController.instance.WasPressedInput(InputControlType.Action1))
			OnReplyPressed();

		if (GameSettings.instance != null && GameSettings.instance.CheckBaypassPuzzle())
			DoWin();
	}

	void StartBattle()
	{
		round = 0;
		StartRound();
	}

	void StartRound()
	{
		FinalBattleBubbleText bubble = bubbles[bubbleSequence.GetInt()];
		shownBubbles.Remove(bubble);
		bubble.SetText(quinnSentences[round]);

		float offset = bubble.GetBubbleHeight() + bubbleSpacing;
		foreach (FinalBattleBubbleText older in shownBubbles)
		{
			older.DoHide(offset);
			offset += older.GetBubbleHeight() + bubbleSpacing;
		}
		shownBubbles.Insert(0, bubble);
		bubble.DoShow();

		replyText.text = userOptions.GetRandomOptionText();
		replyButton.interactable = true;
		awaitingReply = true;
		monsterAnimator.Play("Attack");
	}

	/// <summary>
	/// The reply button; ignored unless a reply is awaited.
	/// </summary>
	public void OnReplyPressed()
	{
		if (!awaitingReply)
			return;

		awaitingReply = false;
		replyButton.interactable = false;
		monsterAnimator.Play("Hurt");
	}

	/// <summary>
	/// Animation event of the attack landing: Quinn is taken unless the reply came first.
	/// </summary>
	public void OnMonsterHitsGround()
	{
		if (!awaitingReply)
			return;

		awaitingReply = false;
		replyButton.interactable = false;
		monsterAnimator.Play("TakeQuinn");
	}

	void OnMonsterAnimationFinished(MonsterAnimationFinishedEvent e)
	{
		if (isEnded)
			return;

		round++;
		if (round < quinnSentences.Length)
			StartRound();
		else
			DoWin();
	}

	void OnMonsterTakesQuinn(MonsterTakesQuinnEvent e)
	{
		foreach (FinalBattleBubbleText bubble in shownBubbles)
		{
			bubble.DoRemove();
			bubble.DoReset();
		}
		shownBubbles.Clear();
		Invoke("StartBattle", 2f);
	}

	void OnBypassPuzzleEvent(BypassPuzzleEvent e)
	{
		DoWin();
	}

	void DoWin()
	{
		if (isEnded)
			return;

		isEnded = true;
		awaitingReply = false;
		replyButton.interactable = false;
		foreach (FinalBattleBubbleText bubble in shownBubbles)
			bubble.DoHideY(bubble.transform.localPosition.y + bubblesLeaveHeight);

		GeneralAudioHolder.instance.PlayEffect("puzzle_light_win_sound");
		Invoke("SetDelayedPuzzleWin", 2f);
	}

	void SetDelayedPuzzleWin()
	{
		EventManager.Instance.QueueEvent(new PuzzleEndEvent(true, 17));
	}
}
