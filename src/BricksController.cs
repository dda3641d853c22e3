using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// The wall puzzle (puzzle 06). Some bricks of the wall hide the way out (solutionBricks, as "column_row" of the
/// brick names); the player has to press them all in. The rows are laid in a running bond, odd rows half a brick to
/// the right, so a brick touches at most six others: two beside it, two above and two below.
/// - A pressed brick of the solution stays in, sunk (BlockBrick).
/// - A pressed brick outside it springs back out after releaseDelay. When its release animation ends it shows how
///   many of its neighbours belong to the solution (its number, or zeroHintSprite for none) and stays out
///   (DisableBrick); its neighbours still out blink, yellow if that number is above zero, red if it is zero.
/// - Clicking the peacock makes it fly and shoot a feather up the wall: each brick the feather crosses blinks its
///   solution overlay if it is a brick of the solution still out, else the red hint.
/// - When the peacock walks over the hint spot (PeacockHint), one brick of the solution still out blinks its overlay.
/// - Once every brick of the solution is in (or the debug bypass), the game ends: the other bricks go still, the
///   peacock walks off and, when its ending animation is over, PuzzleEndEvent(true, 6) is queued.
/// </summary>
public class BricksController : MonoBehaviour {

	public static BricksController instance;

	public bool isGameEnded;

	public string[] solutionBricks = { "1_1", "4_1", "2_2", "5_3", "3_4" };
	public InteractiveBird bird;
	public PeacockHint peacockHint;
	public GameObject featherPrefab;
	public Sprite zeroHintSprite;
	public float releaseDelay = 0.5f;

	Dictionary<string, InteractiveBrick> bricks = new Dictionary<string, InteractiveBrick>();
	HashSet<string> solution;
	HashSet<string> bricksIn = new HashSet<string>();
	HashSet<string> bricksWaiting = new HashSet<string>();
	HashSet<string> bricksRevealed = new HashSet<string>();

	void Awake () {
		instance = this;
		solution = new HashSet<string>(solutionBricks);
	}

	void Start () {
		foreach (InteractiveBrick brick in FindObjectsOfType<InteractiveBrick>()) {
			bricks[Key(brick)] = brick;
		}
		EventManager.Instance.AddListener<BypassPuzzleEvent>(OnBypassPuzzleEvent);
	}

	void OnDestroy () {
		if (EventManager.Instance != null) {
			EventManager.Instance.RemoveListener<BypassPuzzleEvent>(OnBypassPuzzleEvent);
		}
	}

	void Update () {
		if (GameSettings.instance != null && GameSettings.instance.CheckBaypassPuzzle()) {
			DoWin();
		}
	}

	void OnBypassPuzzleEvent (BypassPuzzleEvent e) {
		DoWin();
	}

	/// <summary>
	/// The name is Prefix_column_row, as InteractiveBrick reads it.
	/// </summary>
	static string Key (InteractiveBrick brick) {
		string name = brick.gameObject.name;
		return name.Substring(name.IndexOf('_') + 1);
	}

	/// <summary>
	/// A brick waiting to spring back takes no click.
	/// </summary>
	public void BrickPreSelected (InteractiveBrick brick) {
		brick.allowedClick = !isGameEnded && !bricksWaiting.Contains(Key(brick));
	}

	/// <summary>
	/// Called before the brick toggles itself in.
	/// </summary>
	public void BrickPressed (int col, int row) {
		string key = col + "_" + row;
		InteractiveBrick brick;
		if (isGameEnded || !bricks.TryGetValue(key, out brick)) {
			return;
		}

		if (solution.Contains(key)) {
			bricksIn.Add(key);
			brick.BlockBrick();
			if (bricksIn.Count == solution.Count) {
				DoWin();
			}
		} else {
			bricksWaiting.Add(key);
			DOVirtual.DelayedCall(releaseDelay, () => {
				if (!isGameEnded && brick != null) {
					brick.ToggleState();
				}
			});
		}
	}

	public void OnAnimationBrickReleasedEnded (InteractiveBrick brick) {
		string key = Key(brick);
		if (!bricksWaiting.Remove(key)) {
			return;
		}

		bricksRevealed.Add(key);
		List<InteractiveBrick> neighbours = Neighbours(key);
		int count = 0;
		foreach (InteractiveBrick n in neighbours) {
			if (solution.Contains(Key(n))) {
				count++;
			}
		}

		if (count > 0) {
			brick.SetBrickNumber(count);
		} else {
			brick.ForceShowHint(0, zeroHintSprite);
		}
		brick.DisableBrick();

		float delay = 0;
		foreach (InteractiveBrick n in neighbours) {
			string nKey = Key(n);
			if (!bricksIn.Contains(nKey) && !bricksRevealed.Contains(nKey)) {
				n.SetHintCollindant(delay, count);
				delay += 0.1f;
			}
		}
	}

	List<InteractiveBrick> Neighbours (string key) {
		string[] parts = key.Split('_');
		int col = int.Parse(parts[0]);
		int row = int.Parse(parts[1]);
		// Rows above and below overlap this brick's column and the one to its left (even rows) or right (odd rows).
		int shift = row % 2 == 0 ? -1 : 0;
		int[,] around = { { col - 1, row }, { col + 1, row }, { col + shift, row - 1 }, { col + shift + 1, row - 1 }, { col + shift, row + 1 }, { col + shift + 1, row + 1 } };

		List<InteractiveBrick> list = new List<InteractiveBrick>();
		for (int i = 0; i < around.GetLength(0); i++) {
			InteractiveBrick brick;
			if (bricks.TryGetValue(around[i, 0] + "_" + around[i, 1], out brick)) {
				list.Add(brick);
			}
		}
		return list;
	}

	public void OnBrickCollided (int col, int row) {
		string key = col + "_" + row;
		InteractiveBrick brick;
		if (!bricks.TryGetValue(key, out brick) || bricksIn.Contains(key) || bricksRevealed.Contains(key)) {
			return;
		}

		if (solution.Contains(key)) {
			brick.ShowSolutionHint();
		} else {
			brick.ShowHint();
		}
	}

	public void BirdPressed () {
		if (isGameEnded) {
			return;
		}

		if (peacockHint != null) {
			peacockHint.peacockPressed();
		}

		GameObject feather = Instantiate(featherPrefab, bird.transform.parent);
		feather.transform.localPosition = bird.transform.localPosition;
	}

	public void OnPeacockHint () {
		if (isGameEnded) {
			return;
		}

		foreach (string key in solutionBricks) {
			if (!bricksIn.Contains(key) && bricks.ContainsKey(key)) {
				bricks[key].ShowSolutionHint();
				return;
			}
		}
	}

	void DoWin () {
		if (isGameEnded) {
			return;
		}
		isGameEnded = true;

		foreach (KeyValuePair<string, InteractiveBrick> pair in bricks) {
			if (!bricksIn.Contains(pair.Key)) {
				pair.Value.DisableBrick();
			}
		}

		if (GeneralAudioHolder.instance != null) {
			GeneralAudioHolder.instance.PlayEffect("puzzle_light_win_sound", 1f, false, 1f);
		}
		EventManager.Instance.QueueEvent(new WallPuzzleCompleteEvent());
		bird.DoWin();
	}

	public void OnBirdWinAnimationEnded () {
		EventManager.Instance.QueueEvent(new PuzzleEndEvent(true, 6));
	}
}
