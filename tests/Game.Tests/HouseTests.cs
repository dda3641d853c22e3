/*
 * Drives the house scene (build index 12) from the chat scene by starting FlowController's
 * room-scene and interlude coroutines directly and then advancing the host in seconds or frames.
 * Each test first brings up scene 6 through Chat, starts one coroutine, and checks the character,
 * the scene's controllers or the story variables afterwards. Whether the story has resumed is read
 * from FlowController's private playbackScene flag. The engine's static state is shared, so the
 * class sits in the "Engine" collection with the other engine tests.
 */
using System.Collections.Generic;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
	/// <summary>The house (scene 12) as the story's commands play it: the chat scene is up, and FlowController's
	/// command runs as the story would call it.</summary>
	[Collection("Engine")]
	public class HouseTests
	{
		static GameHost Chat()
		{
			// The one-second wait lets the chat scene load before a test starts a scene coroutine
			// on FlowController.instance.
			GameHost host = TestHost.Start(6);
			host.Wait(1);
			return host;
		}

		/// <summary>
		/// Reads the private field by reflection; true means the house scene handed control back to
		/// the story.
		/// </summary>
		static bool StoryGoesOn() { return TestHost.Field<bool>(FlowController.instance, "playbackScene"); }

		static Transform Character() { return GameObject.FindGameObjectWithTag("Player").transform; }

		[Fact]
		public void RoomSceneWalksThroughTheRoomsToTheKitchenThenTheStoryGoesOn()
		{
			GameHost host = Chat();
			FlowController.instance.StartCoroutine(FlowController.instance.PlayScriptedRoomScene("1"));
			List<float> floors = new List<float>();
			// Polls every half second, for at most 50 seconds of game time, and records each new
			// height the character stands at while the house is active, giving the floors it
			// passed in order.
			for (int i = 0; i < 100 && !StoryGoesOn(); i++)
			{
				host.Wait(0.5f);
				if (SceneManager.GetActiveScene().buildIndex == 12 && !floors.Contains(Character().position.y)) floors.Add(Character().position.y);
			}
			Assert.True(StoryGoesOn());
			Assert.Equal(new[] { -22f, -156f, -308f }, floors);
			// The walk ends on the kitchen's floor, and the scene sets the pantry's persistent
			// variable as it goes.
			Assert.Equal(new Vector3(0, -308, 0), Character().position);
			Assert.True(FlowController.instance.variableStorage.GetValue("$interludeObjectPersistent_KITCHEN_PANTRY").AsBool);
		}

		[Fact]
		public void InterludeCountsDownThenTheStoryGoesOn()
		{
			GameHost host = Chat();
			FlowController.instance.StartCoroutine(FlowController.instance.PlayInterludeScene("1", "0", "0", "30"));
			// After 11 of its 30 seconds the exit warning reads twenty seconds left and the story
			// is still waiting; 20 more seconds end the countdown at zero.
			host.Wait(11);
			Assert.Equal(12, SceneManager.GetActiveScene().buildIndex);
			Assert.Equal("00:00:20", WarningExit.instance.timeIntervalText.text);
			Assert.False(StoryGoesOn());
			host.Wait(20);
			Assert.True(StoryGoesOn());
			Assert.Equal(0, InterludeController.instance.remainingSeconds);
		}

		[Fact]
		public void InterludeWhoseTimePassedAwayPlaysItsEndAtTheDesk()
		{
			GameHost host = Chat();
			// Marks an interlude as already running with no time left, so starting it goes
			// straight to its end: the warning is gone and the character stands on the first
			// floor, at y = -22.
			FlowController.instance.variableStorage.SetValue("$IsInterlude", new Yarn.Value(true));
			FlowController.instance.variableStorage.SetValue("$InterludeTime", new Yarn.Value(0f));
			FlowController.instance.StartCoroutine(FlowController.instance.PlayInterludeScene("1", "0", "0", "30"));
			host.Wait(10);
			Assert.True(WarningExit.instance == null);
			Assert.True(StoryGoesOn());
			Assert.Equal(new Vector3(0, -22, 0), Character().position);
		}

		[Fact]
		public void PathfindingGoesThroughTheConnectedRooms()
		{
			GameHost host = Chat();
			FlowController.instance.StartCoroutine(FlowController.instance.PlayScriptedRoomScene("1"));
			host.Wait(2);
			PathfindingController path = PathfindingController.instance;
			Assert.Equal(new[] { RoomEnum.BATHROOM, RoomEnum.MAIN_ROOM, RoomEnum.OFFICE, RoomEnum.WALL, RoomEnum.KITCHEN },
				path.FindPath((int)RoomEnum.BATHROOM, (int)RoomEnum.KITCHEN).Select(i => (RoomEnum)i));
			// A path from a room to itself holds only that room, and rooms with no connection give
			// an empty path.
			Assert.Equal(new[] { (int)RoomEnum.ATTIC }, path.FindPath((int)RoomEnum.ATTIC, (int)RoomEnum.ATTIC));
			Assert.Empty(path.FindPath((int)RoomEnum.MAIN_ROOM, (int)RoomEnum.HALL));
		}

		[Fact]
		public void InterludeBlocksDrawEachActionOfTheirPoolOnce()
		{
			GameHost host = Chat();
			FlowController.instance.StartCoroutine(FlowController.instance.PlayInterludeScene("1", "0", "10", "0"));
			host.Wait(2);
			CharacterActionSelector selector = CharacterActionSelector.instance;
			Animator machine = InterludeController.instance.interludeMachine;
			List<string> block = new List<string>();
			int blocks = 0;
			ScriptableActionConfiguration last = null;
			// Runs until four blocks have finished, or 9000 frames; a new action is checked only
			// on the frame the selector's target changes.
			for (int i = 0; i < 300 * 30 && blocks < 4; i++)
			{
				host.Frames(1);
				if (selector.targetAction == last) continue;
				last = selector.targetAction;
				// The animator's Wander state tells which pool the action must come from.
				string pool = machine.GetCurrentAnimatorStateInfo(0).IsName("Wander") ? "1_ACTION_POOL" : "1_CAT_POOL";
				Assert.Contains(Resources.Load<ActionPool>("ScriptedData/InterludeScenes/" + pool).pool, a => a.actionConfig == last);
				// The executed count back at zero starts a new block; no action name may repeat
				// inside one block.
				if (selector.numberExecutedActions == 0 && block.Count > 0) { block.Clear(); blocks++; }
				Assert.DoesNotContain(last.name, block);
				block.Add(last.name);
			}
			Assert.Equal(4, blocks);
		}

		[Fact]
		public void InterludeActionThatStartsIdleWaitsItsPoolDuration()
		{
			GameHost host = Chat();
			FlowController.instance.StartCoroutine(FlowController.instance.PlayInterludeScene("1", "0", "10", "0"));
			host.Wait(2);
			ScriptableActionConfiguration idle = ScriptableObject.CreateInstance<ScriptableActionConfiguration>();
			idle.roomNode = RoomEnum.OFFICE;
			idle.startAnimation = "Idle";
			CharacterActionSelector selector = CharacterActionSelector.instance;
			// A single-action pool whose action begins with the Idle animation, so the selector
			// must hold it for the pool's four-second base duration.
			selector.ConfigureActionPool(new[] { idle }, new[] { new ActionSettings { baseDuration = 4 } }, 1);
			TestHost.Until(host, () => selector.currentAction == idle && TestHost.Field<float>(selector, "actionDuration") == 4f, 60);
		}

		[Fact]
		public void ArrowKeysWalkTheCharacterWhileHeld()
		{
			GameHost host = Chat();
			FlowController.instance.StartCoroutine(FlowController.instance.PlayInterludeScene("1", "0", "10", "0"));
			host.Wait(2);
			// Stops the selector so that only the arrow key moves the character.
			CharacterActionSelector.instance.enabled = false;
			CharacterInput input = Character().gameObject.AddComponent<CharacterInput>();
			input.charMovement = Character().GetComponent<CharacterMovement>();
			host.Frames(1);
			float start = Character().position.x;
			for (int i = 0; i < 15; i++) host.Command("key LeftArrow");
			// Fifteen key commands move it left by 20 to 40 units and flip its scale to face left;
			// once the commands stop, it stays where it is.
			Assert.InRange(Character().position.x, start - 40, start - 20);
			Assert.Equal(-1, Character().localScale.x);
			float stop = Character().position.x;
			host.Wait(1);
			Assert.Equal(stop, Character().position.x);
		}

		[Fact]
		public void PropsTheStoryChangedKeepTheirStateWhenTheHouseShowsAgain()
		{
			GameHost host = Chat();
			FlowController.instance.StartCoroutine(FlowController.instance.PlayInterludeScene("1", "0", "0", "30"));
			host.Wait(2);
			// The pantry starts hidden; the story variables set before the room scene must decide
			// which props show when the house loads again.
			Assert.False(ElementsController.instance.kitchenPantry.enabled);
			FlowController.instance.variableStorage.SetValue("$interludeObjectPersistent_KITCHEN_PANTRY", new Yarn.Value(true));
			FlowController.instance.variableStorage.SetValue("$interludeObjectPersistent_ATTIC_SHEET", new Yarn.Value(false));
			FlowController.instance.StartCoroutine(FlowController.instance.PlayScriptedRoomScene("1"));
			host.Wait(2);
			Assert.True(ElementsController.instance.kitchenPantry.enabled);
			Assert.False(ElementsController.instance.atticSheet.enabled);
			Assert.True(ElementsController.instance.smallSheet.enabled);
		}
	}
}
