/*
 * Each test loads a puzzle's host scene, sends the host's input commands and lets simulated time
 * pass, then checks controller state and which puzzle ends were heard. Start subscribes a listener
 * that appends every ended puzzle ID to the shared list, so a test can assert that exactly one
 * expected end happened. The maze test reads the controller's own tile data and solves it with a
 * breadth-first search in MazePath, then turns and steps along the facings it returns.
 */
using System.Collections.Generic;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>The lights, maze, spheres, cryptex and final battle puzzles, played through their host scenes.</summary>
	[Collection("Engine")]
	public class LightsMazeSpheresCryptexBattleTests
	{
		/// <summary>
		/// Filled only by the listener added in Start; xUnit builds a new class instance per test,
		/// so each test starts with an empty list.
		/// </summary>
		readonly List<int> ended = new List<int>();

		GameHost Start(int scene)
		{
			GameHost host = TestHost.Start(scene);
			EventManager.Instance.AddListener<PuzzleEndEvent>(e => ended.Add(e.puzzleID));
			return host;
		}

		static T Find<T>() where T : Object { return Object.FindObjectOfType<T>(); }

		static void Push(GameHost host, string control, int times)
		{
			// Each push is its own host command, so a count of 3 sends three separate stick
			// presses.
			for (int i = 0; i < times; i++) host.Command("pad " + control);
		}

		[Fact]
		public void LightsLineUpBothHalvesWithTheSticks()
		{
			GameHost host = Start(13);
			host.Wait(3);
			ControllerPuzzle01 c = Find<ControllerPuzzle01>();
			// After the demo a first push pins each half to the top of its travel (24); then a push moves 3 px.
			Push(host, "LeftStickDown", 3);
			Assert.False(TestHost.Field<bool>(c, "left_done"));
			Push(host, "LeftStickDown", 1);
			Assert.True(TestHost.Field<bool>(c, "left_done"));
			Assert.Equal(16.5f, c.left_front.localPosition.y);
			Push(host, "RightStickDown", 13);
			host.Wait(4);
			// a push after the win ends the puzzle no second time
			Push(host, "RightStickDown", 1);
			host.Wait(4);
			// A list holding a single 1 shows both that the lights puzzle ended once and that
			// nothing else ended.
			Assert.Equal(new[] { 1 }, ended);
		}

		[Fact]
		public void StoryPlaysTheLightsPuzzleAndGoesOn()
		{
			GameHost host = Start(6);
			// Drives the chat from scene 6: types a name and sends it, picks the left reply and
			// sends, with waits long enough for the story to switch to the lights scene.
			foreach (string line in new[] { "wait 30", "type Alex", "click SendButton", "wait 30", "click LeftButton", "wait 3", "click SendButton", "wait 40" })
				host.Command(line);
			Assert.Equal(13, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
			// The same pushes as the direct test, 4 on the left and 13 on the right, line both
			// halves up.
			Push(host, "LeftStickDown", 4);
			Push(host, "RightStickDown", 13);
			host.Wait(6);
			Assert.Equal(new[] { 1 }, ended);
			// Once the puzzle ends, the story returns to the chat scene.
			Assert.Equal(6, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
		}

		[Fact]
		public void LightsBypassInDebugMode()
		{
			GameHost host = Start(13);
			host.Wait(3);
			// Outside debug mode the B key must not end the puzzle; the same key ends it once the
			// flag is set.
			host.Command("key B");
			host.Wait(3);
			Assert.Empty(ended);
			GameSettings.instance.isDebugMode = true;
			host.Command("key B");
			host.Wait(3);
			Assert.Equal(new[] { 1 }, ended);
		}

		/// <summary>
		/// Both tables are indexed by facing 1 to 4, with index 0 unused; north lowers the row and
		/// east raises the column, so facing 3 from (2,5) leads to (3,5).
		/// </summary>
		static readonly string[] facings = { "", "NORTH", "SOUTH", "EAST", "WEST" };
		static readonly int[] dColumn = { 0, 0, 0, 1, -1 }, dRow = { 0, -1, 1, 0, 0 };

		/// <summary>The facings to take from the entrance to the tile and facing of the exit, by the maze's walls.</summary>
		static List<int> MazePath(TileData[,] data)
		{
			// Maps each reached tile to the tile it was entered from and the facing used; the
			// entrance holds facing 0, which ends the walk back.
			Dictionary<(int, int), (int, int, int)> from = new Dictionary<(int, int), (int, int, int)> { [(0, 0)] = (-1, -1, 0) };
			Queue<(int, int)> open = new Queue<(int, int)>();
			open.Enqueue((0, 0));
			// Breadth-first, so the first side valued 200 that is found lies on a route with the
			// fewest steps.
			while (open.Count > 0)
			{
				(int col, int row) = open.Dequeue();
				for (int f = 1; f <= 4; f++)
				{
					// A side valued 200 ends the search, and its facing is appended as the last
					// step.
					int wall = data[col, row].GetData(f);
					if (wall == 200)
					{
						List<int> path = new List<int> { f };
						// Walks back through from, inserting each entering facing at the front;
						// entrance to (1,0) by EAST, then to (1,1) by SOUTH, with 200 on its EAST
						// side, gives [3, 2, 3].
						for ((int, int) at = (col, row); from[at].Item3 != 0; at = (from[at].Item1, from[at].Item2)) path.Insert(0, from[at].Item3);
						return path;
					}
					(int, int) next = (col + dColumn[f], row + dRow[f]);
					// Only sides valued 1 or at least 300 are passed, and checking from first
					// queues each tile once.
					if ((wall == 1 || wall >= 300) && !from.ContainsKey(next)) { from[next] = (col, row, f); open.Enqueue(next); }
				}
			}
			// Null when no side valued 200 is reachable; the foreach in the maze test would then
			// throw.
			return null;
		}

		[Fact]
		public void MazeWalkToTheExit()
		{
			GameHost host = Start(21);
			ControllerPuzzle12 c = Find<ControllerPuzzle12>();
			// Facing a mirror, a step is refused and the advance button is hidden.
			host.Command("click TurnRightButton");
			host.Wait(1);
			Assert.Equal("WEST", c.orientationText.text);
			Assert.False(c.advanceButton.activeSelf);
			host.Command("pad Action1");
			host.Wait(1);
			Assert.Equal("0,0", c.situationText.text);

			foreach (int facing in MazePath(c.data))
			{
				// Turns go only to the right, so reaching a facing takes up to three presses, each
				// given a second to settle.
				while (c.orientationText.text != facings[facing]) { host.Command("click TurnRightButton"); host.Wait(1); }
				host.Command("click AdvanceButton");
				host.Wait(1);
			}
			Assert.Equal("WIN!!", c.warningText.text);
			host.Wait(2);
			Assert.Equal(new[] { 12 }, ended);
		}

		[Fact]
		public void FinalBattleReplyBeforeEachAttackLands()
		{
			GameHost host = Start(27);
			FinalBattleController c = Find<FinalBattleController>();
			host.Wait(1);
			Assert.Equal("It's coming at me!", c.bubbles[0].text.text);
			// Too slow: the attack lands, the monster takes Quinn and the battle starts again.
			host.Wait(4);
			// At 5 s the reply button is off while the attack lands; by 9 s the battle has
			// restarted, the button is on again and the opening line shows in the second bubble.
			Assert.False(c.replyButton.interactable);
			host.Wait(4);
			Assert.True(c.replyButton.interactable);
			Assert.Equal("It's coming at me!", c.bubbles[1].text.text);
			// Three replies, each followed by 1.5 s, bring the monster to its last line.
			for (int round = 0; round < 3; round++)
			{
				host.Command("click ReplyButton");
				host.Wait(1.5f);
			}
			Assert.Equal("It's weak now... one last time!", c.bubbles[0].text.text);
			host.Wait(2.5f);
			Assert.Equal(new[] { 17 }, ended);
		}

		static void Turn(GameHost host, string command, int times)
		{
			// The 0.7 s wait after each command lets a rotation finish before the next input.
			for (int i = 0; i < times; i++) { host.Command(command); host.Wait(0.7f); }
		}

		[Fact]
		public void SpheresTurnTheCirclesOfThreeLevels()
		{
			GameHost host = Start(19);
			host.Wait(2);
			ControllerPuzzle10 c = Find<ControllerPuzzle10>();
			// A turn that does not win gives the input back; four turns bring a circle back.
			host.Command("pad DPadDown");
			Turn(host, "pad Action1", 1);
			Assert.False(TestHost.Field<bool>(c, "isBlocked"));
			Assert.Equal("pieza1", Level1ControllerP10.instance.circles[2].GetComponent<CircleIntreaction>().piezas[0].GetComponent<SpriteRenderer>().sprite.name);
			Turn(host, "pad Action1", 3);
			// The d-pad moves the focus to the circle below.
			host.Command("pad DPadDown");
			Turn(host, "pad Action1", 3);
			// Three quarter turns each on the focused circle and on circle 1 finish the first
			// level, whose holder is then hidden.
			Turn(host, "click Circle1", 3);
			host.Wait(4);
			Assert.False(c.levelHolders[0].activeSelf);
			// The second and third levels each need four circles turned three times.
			foreach (int circle in new[] { 5, 2, 1, 4 }) Turn(host, "click Circle" + circle, 3);
			host.Wait(4);
			foreach (int circle in new[] { 7, 6, 3, 0 }) Turn(host, "click Circle" + circle, 3);
			host.Wait(3);
			Assert.Equal(new[] { 10 }, ended);
			// The engine logged no exception during the whole run.
			Assert.Equal(0, Engine.exceptionCount);
		}

		[Fact]
		public void CryptexInventoryOpensAnItemsDetail()
		{
			GameHost host = Start(22);
			host.Wait(1);
			CryptexItemDescriptionController d = Find<CryptexItemDescriptionController>();
			host.Command("click Item003");
			host.Wait(2);
			Assert.True(d.isCanvasActive());
			Assert.Equal("item_03_big", d.imageGO.GetComponent<Image>().sprite.name);
			host.Command("click CloseButton");
			// The close is checked with no wait, so it takes effect within the click command
			// itself.
			Assert.False(d.isCanvasActive());
		}
	}
}
