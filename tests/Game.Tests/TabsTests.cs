/*
 * Plays the chat scenes through the host with clicks, pad commands and typed text, then checks
 * inventory, bonding, trust, stay clock and trophy state through the screen dump, image sprites
 * and story variables. Helpers take a scene to a known point: ToTheReply answers the name prompt
 * and sends one reply, BondingWith seeds one story variable and opens the bonding screen, and
 * TestHost.ToTheItem carries a played chapter on to the item. Tests that only check rules queue
 * events or set variables directly instead of playing.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.TestHost;

namespace Game.Tests
{
	/// <summary>The chat's other tabs through the host's chat scene and the shipped first chapter: the item it gives in
	/// the inventory with its description, the bonding and trust screen, the stay/away clock, the trophies the menu
	/// counts.</summary>
	[Collection("Engine")]
	public class TabsTests
	{
		/// <summary>
		/// Defaults to 60 seconds, which TestHost.Until runs as 1800 one-frame steps, and forwards
		/// the caller's line so a timeout names the waiting line in the test rather than this
		/// wrapper.
		/// </summary>
		static void Until(GameHost host, Func<bool> done, float seconds = 60, [CallerLineNumber] int line = 0) { TestHost.Until(host, done, seconds, line); }

		/// <summary>
		/// Plain substring match over the screen dump; this class's own member is chosen over the
		/// statically imported TestHost.Shows, so callers add the quotes themselves when they want
		/// a whole quoted value.
		/// </summary>
		static bool Shows(GameHost host, string text) { return host.Screen().Contains(text); }

		/// <summary>
		/// GameObject.Find only finds active objects, so the named object must be showing.
		/// </summary>
		static string Sprite(string name) { return GameObject.Find(name).GetComponent<Image>().sprite.name; }

		/// <summary>The first chapter from scene 5 as a new player plays it: the name, then this reply sent.</summary>
		static GameHost ToTheReply(string reply, string data = null)
		{
			GameHost host = TestHost.Start(5, data);
			Until(host, () => FlowController.instance.nameInputField.gameObject.activeInHierarchy);
			host.Command("type Alex");
			host.Command("click SendButton");
			// Waits until the reply shows quoted on the screen, as a button's text, before its
			// button is looked up.
			Until(host, () => Shows(host, "\"" + reply + "\""));
			host.Command("click " + UnityEngine.Object.FindObjectsOfType<InputButtonScript>().First(b => b.buttonText.text == reply).name);
			SendButtonController send = UnityEngine.Object.FindObjectsOfType<SendButtonController>()[0];
			// As in TestHost.Reply, the controller's private flag is read by reflection and must
			// be set before the send click counts as sending.
			Until(host, () => TestHost.Field<bool>(send, "isSentenceFinished"));
			host.Command("click SendButton");
			return host;
		}

		/// <summary>Scene 6 alone with these story variables, then the bonding screen opened.</summary>
		static GameHost BondingWith(string variable, string value)
		{
			GameHost host = TestHost.Start(6);
			host.Wait(1);
			// Set after a one-second wait and before the screen opens, so the screen is built from
			// this value.
			FlowController.instance.variableStorage.SetValue(variable, new Yarn.Value(value));
			host.Command("click BondingButton");
			host.Wait(2);
			return host;
		}

		// ---- played as the player plays them ----

		[Fact]
		public void TheItemTheStoryGivesIsListedNewUntilSeenAndShowsItsDescription()
		{
			GameHost host = ToTheReply("HELP");
			ToTheItem(host);
			Assert.Contains("Name: \"Flashlight\"", host.Screen());
			host.Command("click CloseItemButton");
			Assert.Contains("NewSign: [new_item]", host.Screen());
			// The state variable reads 3 while the item is new and becomes 2 once it is opened
			// from the inventory below.
			Assert.Equal("3", Variable("$ItemState0"));

			host.Command("click InventoryTab");
			Assert.Contains("ItemImage: [item_00_thumb]", host.Screen());
			host.Command("click Cell 0");
			Until(host, () => Shows(host, "Name: \"Flashlight\""));
			Assert.Equal("2", Variable("$ItemState0"));
			host.Command("click CloseItemButton");
			string screen = host.Screen();
			Assert.Contains("InventoryPanel", screen);
			// Closing the description returns to the inventory panel, and with the only new item
			// seen the new sign is gone.
			Assert.DoesNotContain("ItemDescription", screen);
			Assert.DoesNotContain("NewSign", screen);

			host.Command("click ChatTab");
			Assert.Contains("a flashlight fell out of it.", host.Screen());
			Assert.Equal(0, Engine.exceptionCount);
		}

		[Fact]
		public void TheBondingScreenShowsTheLevelAndTheTrustHistoryTheRepliesReached()
		{
			GameHost host = ToTheReply("HELP");
			// The HELP reply is expected to bring $bonding to 5, the lowest value the level theory
			// below labels Acquaintance.
			Until(host, () => Variable("$bonding") == "5");
			host.Command("click BondingButton");
			host.Wait(2);
			string screen = host.Screen();
			Assert.Contains("BONDING: <color=#81FFEBFF>Acquaintance</color>", screen);
			Assert.Contains("Hands: [hands_level_2]", screen);
			Assert.Contains("MOOD:\\n<color=#81FFEBFF>Calm</color>", screen);
			Assert.Contains("TRUST: <color=#81FFEBFF>High</color>", screen);
			// One TrustLine clone per entry of the trust history the replies produced.
			Assert.Equal(new[] { "trust_0_image", "trust_2_image" }, UnityEngine.Object.FindObjectsOfType<Image>().Where(i => i.name == "TrustLine(Clone)").Select(i => i.sprite.name));
			host.Command("click CloseBondingButton");
			Assert.DoesNotContain("BondingScreen", host.Screen());
		}

		[Fact]
		public void TheTrophyOfTheGivenItemIsCountedInTheMenuStatsAfterARestart()
		{
			string data = TestHost.NewDataFolder();
			// The same folder goes to both starts, so the trophy saved in the first run is read
			// back by the menu after the restart.
			GameHost host = ToTheReply("DOUBT", data);
			ToTheItem(host);
			host.Quit();

			host = TestHost.Start(0, data);
			host.Wait(3);
			host.Command("click StatsItem");
			host.Wait(2);
			// The given item counts as one of 44 in its category, while the other category shown
			// stays at 0 of 7.
			Assert.Contains("Count: \"1 / 44\"", host.Screen());
			Assert.Contains("Count: \"0 / 7\"", host.Screen());
		}

		[Fact]
		public void TheStayClockCountsAndTogglesToTheTimeAway()
		{
			GameHost host = TestHost.Start(6);
			host.Wait(3);
			// Three seconds in, the counter holds at least 2, and its digit sprite is named after
			// the current value.
			Assert.True(TimeController.instance.stayedSeconds >= 2);
			Assert.Equal("digit_" + TimeController.instance.stayedSeconds, Sprite("secondsNumeral"));
			host.Command("click StayButton");
			Assert.Equal("awayTimeBackground", Sprite("StayTimer"));
			Assert.Equal("digit_0", Sprite("secondsNumeral"));
			// Away mode restarts at zero and draws the digit red, (236, 0, 0) over 255.
			Assert.Equal(new Color(236 / 255f, 0, 0, 1), GameObject.Find("secondsNumeral").GetComponent<Image>().color);
			host.Wait(2);
			// Still zero after two seconds; switching back to stay mode shows the stay count
			// again, which kept counting meanwhile.
			Assert.Equal("digit_0", Sprite("secondsNumeral"));
			host.Command("click StayButton");
			Assert.Equal("stayTimeBackground", Sprite("StayTimer"));
			Assert.Equal("digit_" + TimeController.instance.stayedSeconds, Sprite("secondsNumeral"));
		}

		// ---- the rules that play rests on ----

		[Fact]
		public void SilentGivesListOwnedItemsNewestFirstEachOnceWithoutTheDescription()
		{
			GameHost host = TestHost.Start(6);
			host.Wait(1);
			// Item 7 is given twice, so the duplicate must not add a second row.
			foreach (string id in new[] { "7", "4", "7" }) EventManager.Instance.QueueEvent(new GiveItemSilentEvent(id));
			host.Wait(1);
			InventoryController inventory = InventoryController.instance;
			Assert.Equal(2, inventory.inventoryScrollRect.totalCount);
			// Newest first: 4, given after 7, takes index 0.
			Assert.Equal(new[] { 4, 7 }, new[] { inventory.GetItemIdForInventoryIndex(0), inventory.GetItemIdForInventoryIndex(1) });
			Assert.Equal((int)InventoryController.ItemState.NewItem, inventory.GetItemState(7));
			Assert.Equal(1, PlayerPrefsUtils.RetrieveItemSeen(4));
			Assert.DoesNotContain("ItemDescription", host.Screen());
			// seen with the pad: the newest is seen, the other keeps the tab's new sign
			foreach (string control in new[] { "RightBumper", "LeftStickDown", "Action1" }) host.Command("pad " + control);
			// RightBumper, LeftStickDown and Action1 open the newest item, 4, at full size; the
			// next Action1 closes it.
			Until(host, () => Shows(host, "Image: [item_04_big]"));
			host.Command("pad Action1");
			Assert.Equal((int)InventoryController.ItemState.InPossesion, inventory.GetItemState(4));
			Assert.Contains("NewSign: [new_item]", host.Screen());
			// read back from the story's variables: by id, the highest first
			inventory.LoadInventoryData();
			// Rebuilt from the story variables the order is by id descending, 7 before 4, not by
			// when they were given; item 7 is still unseen, so the new sign stays on.
			Assert.Equal(new[] { 7, 4 }, new[] { inventory.GetItemIdForInventoryIndex(0), inventory.GetItemIdForInventoryIndex(1) });
			Assert.True(inventory.newSignGO.activeSelf);
		}

		/// <summary>
		/// The values sit on both sides of the 5 and 15 thresholds, each label paired with its
		/// hands sprite level from 1 to 5.
		/// </summary>
		[Theory]
		[InlineData("4", "Stranger", 1)]
		[InlineData("5", "Acquaintance", 2)]
		[InlineData("14", "Peer", 3)]
		[InlineData("15", "Friend", 4)]
		[InlineData("40", "Best friend", 5)]
		public void BondingLevelsByTheBondingReached(string bonding, string label, int hands)
		{
			GameHost host = BondingWith("$bonding", bonding);
			Assert.Contains("BONDING: <color=#81FFEBFF>" + label + "</color>", host.Screen());
			Assert.Equal("hands_level_" + hands, Sprite("Hands"));
		}

		/// <summary>
		/// Each history draws one line sprite per entry, and the label follows the history: Very
		/// high for 0,1,1 and Low for 0,-1,-3,2.
		/// </summary>
		[Theory]
		[InlineData("0,1,1", "Very high", "trust_0_image trust_2_image trust_2_image")]
		[InlineData("0,-1,-3,2", "Low", "trust_0_image trust_minus_2_image trust_minus_4_image trust_4_image")]
		public void TheTrustGraphDrawsEachStepClampedAndLabelsTheTrustReached(string history, string label, string lines)
		{
			GameHost host = BondingWith("$trustLevelHistory", history);
			Assert.Contains("TRUST: <color=#81FFEBFF>" + label + "</color>", host.Screen());
			Assert.Equal(lines, string.Join(" ", UnityEngine.Object.FindObjectsOfType<Image>().Where(i => i.name == "TrustLine(Clone)").Select(i => i.sprite.name)));
		}

		[Fact]
		public void TheTrustGraphPastItsVisibleStepsShowsTheSameWhenOpenedAgain()
		{
			// Thirty zero entries, more steps than the graph shows at once; the holder is taken
			// before closing so its position after reopening can be compared.
			GameHost host = BondingWith("$trustLevelHistory", string.Join(",", Enumerable.Repeat("0", 30)));
			Transform holder = UnityEngine.Object.FindObjectOfType<TrustController>().linesHolder.transform;
			host.Command("click CloseBondingButton");
			host.Command("click BondingButton");
			host.Wait(2);
			// After reopening, the holder must sit at (-25, -20, 0) and a flat history must read
			// Medium.
			Assert.Equal(new Vector3(-25, -20, 0), holder.localPosition);
			Assert.Contains("\"TRUST: <color=#81FFEBFF>Medium</color>\"", host.Screen());
		}

		[Fact]
		public void ATrophyCountsOnceInItsCategory()
		{
			GameHost host = TestHost.Start(6);
			host.Wait(1);
			Assert.False(TrophyController.instance.HasCompletedGameOnce());
			// The same OBJECTS trophy twice, plus one ENDINGS trophy.
			foreach (GiveTrophyEvent e in new[] { new GiveTrophyEvent("OBJECTS", 3), new GiveTrophyEvent("OBJECTS", 3), new GiveTrophyEvent("ENDINGS", 0) })
				EventManager.Instance.QueueEvent(e);
			host.Wait(1);
			// The duplicate counts once: one achieved trophy in the object category, and a stored
			// value of 1 under the key OBJECTS3, category then number.
			Assert.Equal(1, TrophyController.instance.GetTrophiesForObjectCategory().Count(t => t.isAchieved));
			Assert.Equal(1, PlayerPrefsUtils.RetrieveTrophy("OBJECTS3"));
			// True only after these events, the ENDINGS trophy among them.
			Assert.True(TrophyController.instance.HasCompletedGameOnce());
		}
	}
}
