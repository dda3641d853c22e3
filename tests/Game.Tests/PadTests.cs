using System;
using System.Collections.Generic;
using Host;
using UnityEngine;
using Xunit;
using static Game.Tests.TestHost;

namespace Game.Tests
{
	/// <summary>Every screen driven with the host's `pad` command only, through the screens' input handlers.</summary>
	[Collection("Engine")]
	public class PadTests
	{
		static void Do(GameHost host, params string[] commands)
		{
			foreach (string c in commands) host.Command(c.StartsWith("wait") ? c : "pad " + c);
		}

		[Fact]
		public void MenuItemsAreFocusedAndOpenedAndContinueLeadsThroughTheLoadingIntoTheChat()
		{
			GameHost host = TestHost.Start(0);
			host.Wait(3);
			// The first push focuses the first item; down goes to the settings, whose first entry takes the focus.
			Do(host, "DPadDown", "DPadDown", "Action1", "wait 2");
			Assert.Equal(1, GameObject.Find("TextSpeedPanel").GetComponent<CanvasGroup>().alpha);
			Do(host, "DPadDown", "DPadDown", "Action1");
			Assert.Equal(GameSettings.TextSpeed.FAST, GameSettings.instance.currentTextSpeed);
			// Back closes the panel and gives the focus back to the item; right of it is Continue (sign-in, then play).
			Do(host, "Action2", "wait 2", "DPadRight", "Action1", "Action1", "wait 9");
			Assert.Equal(4, Scene);
			Do(host, "Action1", "wait 6");
			Assert.Equal(6, Scene);
			Assert.Equal(0, Engine.exceptionCount);
		}

		[Fact]
		public void ChatRepliesInventoryBondingAndQuitPromptAnswerThePad()
		{
			GameHost host = TestHost.Start(5);
			FlowController.instance.scriptName = "PadChat";
			// two items given, each shown in its description, closed with the confirm
			for (int i = 0; i < 2; i++) { Until(host, () => InventoryController.instance.descriptionController.gameObject.activeSelf); Do(host, "Action1"); }
			Do(host, "RightBumper", "DPadDown", "DPadDown", "Action1", "wait 1");
			Assert.True(Active("ItemDescription"));
			Do(host, "Action1", "LeftBumper");
			Assert.False(Active("InventoryPanel"));
			Do(host, "Action4");
			Assert.True(Active("BondingScreen"));
			Do(host, "Action1");
			Assert.False(Active("BondingScreen"));

			Until(host, () => Active("RightButton"));
			// a reply focused when the quit prompt opens is not pressed by the prompt's confirm
			Do(host, "DPadRight", "Menu", "Action1");
			Assert.True(Active("DisconnectPanel"));
			Do(host, "DPadRight", "Action1");
			Assert.False(Active("DisconnectPanel"));
			Assert.DoesNotContain("reply_chosen", host.Screen());
			// the replies' places are drawn at random: the stick goes to the side that shows KEEP
			Do(host, GameObject.Find("RightButton").GetComponentInChildren<UnityEngine.UI.Text>().text == "KEEP" ? "DPadRight" : "DPadLeft", "Action1");
			Until(host, () => TestHost.Field<bool>(UnityEngine.Object.FindObjectOfType<SendButtonController>(), "isSentenceFinished"));
			Do(host, "Action2");
			Until(host, () => host.Screen().Contains("\"Good.\""));
			Assert.Equal("yes", FlowController.instance.variableStorage.GetValue("$kept").AsString);

			Do(host, "Start", "DPadRight", "Action1");
			Assert.False(Active("DisconnectPanel"));
			Do(host, "Menu", "DPadLeft", "Action1", "wait 3");
			Assert.Equal(2, Scene);
			Assert.Equal(0, Engine.exceptionCount);
		}

		[Fact]
		public void DeathMenuButtonsAnswerThePad()
		{
			GameHost host = TestHost.Story("Chapter2", "E_0");
			TestHost.Reply(host, "USE IT");
			Until(host, () => Scene == 9);
			host.Wait(6);
			// restart chapter, change chapter, restart game, exit; exit asks, down to yes
			Do(host, "DPadDown", "DPadDown", "DPadDown", "DPadDown", "Action1", "DPadDown", "DPadDown", "DPadUp");
			Assert.True(Active("ExitNoButton"));
			Do(host, "Action1", "wait 2");
			Assert.Equal(2, Scene);
			Assert.Equal("Chapter2", PlayerPrefsUtils.RetrieveChapter());
		}

		[Fact]
		public void StatsEndWithTheConfirm()
		{
			GameHost host = TestHost.Story("Chapter1", "E_7");
			Until(host, () => Scene == 10);
			host.Wait(1);
			Do(host, "Action1", "wait 2");
			Assert.Equal(11, Scene);
		}

		static void Until(GameHost host, Func<bool> done, [System.Runtime.CompilerServices.CallerLineNumber] int line = 0) { TestHost.Until(host, done, 30, line); }

		[Fact]
		public void MazeIsWalkedOutWithTheStickAndConfirm()
		{
			List<int> ended = new List<int>();
			GameHost host = TestHost.Start(21);
			EventManager.Instance.AddListener<PuzzleEndEvent>(e => ended.Add(e.puzzleID));
			ControllerPuzzle12 c = UnityEngine.Object.FindObjectOfType<ControllerPuzzle12>();
			// a hand on the right wall: turn right, then left until a step goes through (or into the exit)
			for (int i = 0; i < 300 && ended.Count == 0; i++)
			{
				Do(host, "DPadRight", "wait 0.8");
				for (int turns = 0; turns < 4 && ended.Count == 0; turns++)
				{
					string at = c.situationText.text;
					Do(host, "Action1", "wait 0.8");
					if (c.situationText.text != at) break;
					Do(host, "DPadLeft", "wait 0.8");
				}
			}
			Assert.Equal(12, ended[0]);
		}

		[Fact]
		public void SpheresAreTurnedWithTheFocusTheStickMoves()
		{
			List<int> ended = new List<int>();
			GameHost host = TestHost.Start(19);
			EventManager.Instance.AddListener<PuzzleEndEvent>(e => ended.Add(e.puzzleID));
			ControllerPuzzle10 c = UnityEngine.Object.FindObjectOfType<ControllerPuzzle10>();
			host.Wait(2);
			// each level's circles that want three quarter turns
			foreach (int[] level in new[] { new[] { 2, 1 }, new[] { 5, 2, 1, 4 }, new[] { 7, 6, 3, 0 } })
			{
				foreach (int circle in level)
				{
					GameObject target = GameObject.Find("Circle" + circle);
					for (int i = 0; i < 6; i++)
					{
						CircleIntreaction at = TestHost.Field<CircleIntreaction>(c, "currentFocusedPiece");
						if (at != null && at.gameObject == target) break;
						Vector3 d = at == null ? Vector3.zero : target.transform.position - at.transform.position;
						Do(host, Math.Abs(d.x) > Math.Abs(d.y) ? (d.x > 0 ? "DPadRight" : "DPadLeft") : d.y > 0 ? "DPadUp" : "DPadDown");
					}
					Do(host, "Action1", "wait 0.7", "Action1", "wait 0.7", "Action1", "wait 0.7");
				}
				host.Wait(4);
			}
			Assert.Equal(new[] { 10 }, ended);
		}

		[Fact]
		public void FurnacePartsAreSetAndTheLeverPulledWithThePad()
		{
			List<int> ended = new List<int>();
			GameHost host = TestHost.Start(25);
			EventManager.Instance.AddListener<PuzzleEndEvent>(e => ended.Add(e.puzzleID));
			// left stick: the next part; right stick: its type (from A); south: set it; west: the lever
			foreach (char type in "CAEBD")
			{
				Do(host, "LeftStickRight", "RightStickLeft", "RightStickLeft", "RightStickLeft", "RightStickLeft", "RightStickLeft");
				for (int i = 0; i < type - 'A'; i++) Do(host, "RightStickRight");
				Do(host, "Action1");
			}
			Do(host, "Action3", "wait 7");
			Assert.Equal(new[] { 14 }, ended);
		}
	}
}
