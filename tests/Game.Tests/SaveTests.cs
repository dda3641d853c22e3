/*
 * Checks saving, resuming, time away and chapter restarts by running the chat scene on the
 * SaveTest scripts against a fresh data folder. A test plays a session, quits the host, then
 * starts a new host on the same folder. Time away is simulated either by rewriting
 * LastSessionEndDate in PlayerPrefs.json between sessions or by storing it directly. Results are
 * read back through Yarn variables, PlayerPrefsUtils and the screen text. The theories at the end
 * call PersistentDataController, RelationModifier and the wipe directly, pinning the rules the
 * played tests depend on.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Host;
using UnityEngine;
using Xunit;
using static Game.Tests.TestHost;

namespace Game.Tests
{
	/// <summary>Save and continue, the time away and the restart from a chapter, on the small scripts Data/SaveTest*.json.</summary>
	[Collection("Engine")]
	public class SaveTests
	{
		/// <summary>The chat scene on a data folder, with the test script in place of the first chapter.</summary>
		static GameHost Chat(string data)
		{
			GameHost host = TestHost.Start(5, data);
			// Assigned before the first Until lets frames run, so the chat plays SaveTest rather
			// than its own script.
			FlowController.instance.scriptName = "SaveTest";
			// the key is given: its description shows until the player closes it
			Until(host, () => InventoryController.instance.descriptionController.gameObject.activeSelf);
			// The confirm closes the key's description, as it does in the pad tests.
			host.Command("pad Action1");
			return host;
		}

		/// <summary>
		/// The default limit here is 40 seconds of game time.
		/// </summary>
		static void Until(GameHost host, Func<bool> done, float seconds = 40, [System.Runtime.CompilerServices.CallerLineNumber] int line = 0) { TestHost.Until(host, done, seconds, line); }

		/// <summary>As the player's clock moves: the saved end of the last session, moved back.</summary>
		static void MoveSessionEndBack(string data, TimeSpan time)
		{
			// Called only after Quit in this class, so the file holds the session end the host
			// wrote.
			string file = Path.Combine(data, "PlayerPrefs.json");
			JsonNode prefs = JsonNode.Parse(File.ReadAllText(file));
			long end = long.Parse((string)prefs["strings"]["LastSessionEndDate"]);
			// The end is kept as the text of DateTime.ToBinary. With three hours, the stored end
			// moves three hours earlier, and the next start measures about 3 h plus the real gap.
			prefs["strings"]["LastSessionEndDate"] = DateTime.FromBinary(end).Subtract(time).ToBinary().ToString();
			File.WriteAllText(file, prefs.ToJsonString());
		}

		// ---- played as the player plays them ----

		[Fact]
		public void QuitThenContinueShowsTheSameChatWithTheVariablesAndTheItemAndGoesOnFromTheStep()
		{
			string data = TestHost.NewDataFolder();
			GameHost host = Chat(data);
			// a scene that holds the controller again makes a copy, which leaves without quitting the game
			int scene = Scene;
			new GameObject("GeneralController").AddComponent<PersistentDataController>();
			Until(host, () => Shows(host, "KEEP"));
			// The copy leaving must not change the scene.
			Assert.Equal(scene, Scene);
			host.Quit();

			host = TestHost.Start(5, data);
			Until(host, () => Shows(host, "KEEP"));
			// Each line shows once after the restart, so the resumed chat is not replayed on top
			// of the saved one.
			Assert.Equal(1, Count(host, "The lamp is on."));
			Assert.Equal(1, Count(host, "Keep this key."));
			Assert.Equal("on", Variable("$lamp"));
			// The item given before the quit still reads as new in the inventory.
			Assert.Equal((int)InventoryController.ItemState.NewItem, InventoryController.instance.GetItemState(2));
			Reply(host, "KEEP");
			Until(host, () => Shows(host, "The first chapter ends here."));
			// Going on from the saved step does not repeat the earlier line.
			Assert.Equal(1, Count(host, "The lamp is on."));
		}

		[Fact]
		public void HoursAwayAreCountedLowerTheTrustAndTheComebackScriptSaysSo()
		{
			string data = TestHost.NewDataFolder();
			GameHost host = Chat(data);
			Until(host, () => Shows(host, "KEEP"));
			host.Quit();
			MoveSessionEndBack(data, TimeSpan.FromHours(3));

			// the menu's clock of the time away shows the hours, then Continue
			host = TestHost.Start(0, data);
			host.Wait(3);
			// The timer text is parsed as a TimeSpan. The ±60 second range allows for the real
			// time between the quit and this read.
			TimeSpan shown = TimeSpan.Parse(UnityEngine.Object.FindObjectOfType<ShowTotalAwayTimeText>().timeText.text);
			Assert.InRange(shown.TotalSeconds, 3 * 3600 - 60, 3 * 3600 + 60);
			foreach (string c in new[] { "click ContinueButton", "click ContinueButton", "wait 9", "key Mouse0" }) host.Command(c);
			Until(host, () => Shows(host, "KEEP"));
			// Three hours at trust 0 is MEDIUM, as in the classification theory's row (3, "0",
			// "MEDIUM").
			Assert.Equal("MEDIUM", Variable("$TimeComeback"));
			Assert.Equal("-1", Variable("$currentTrustLevelHistory"));
			Assert.InRange(PlayerPrefsUtils.RetrieveTotalTimeAway(), 3 * 3600 - 60, 3 * 3600 + 60);
			Reply(host, "KEEP");
			Until(host, () => Shows(host, "The first chapter ends here."));
			Assert.True(Shows(host, "You were gone for hours. I thought you had left me."));
		}

		[Fact]
		public void ADayAwayKillsAndTheDeathMenusChapterListRestartsFromTheFinishedChaptersBaseline()
		{
			string data = TestHost.NewDataFolder();
			GameHost host = Chat(data);
			Reply(host, "KEEP");
			Reply(host, "GO");
			Until(host, () => Shows(host, "REST"));
			// Reaching REST after GO counts one save file and writes the chapter-one baseline.
			Assert.Equal(1, PlayerPrefsUtils.RetrieveSaveFileCount());
			Assert.True(File.Exists(Path.Combine(data, "persistent", "1_BASELINE_SAVE.txt")));
			host.Quit();
			// Thirty hours at trust 0 falls in the 24 h to 48 h band, so the comeback reads
			// EXCESSIVE_1.
			MoveSessionEndBack(data, TimeSpan.FromHours(30));

			host = TestHost.Start(5, data);
			Until(host, () => Shows(host, "Chapter"));
			Assert.Equal("EXCESSIVE_1", Variable("$TimeComeback"));
			// Instead of the chat, this start lands on index 12, which offers ChangeChapterButton.
			Assert.Equal(12, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
			host.Command("click ChangeChapterButton");
			host.Wait(2);
			Assert.Contains("\"Chapter 2\\n\"", host.Screen());
			// Cell 1 is the Chapter 2 entry just checked on screen; choosing it goes through the
			// loading scene at 4.
			host.Command("click Cell 1");
			Until(host, () => UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == 4);
			host.Wait(7);
			host.Command("key Mouse0");
			Until(host, () => Shows(host, "GO"));
			// Restarting from the baseline shows chapter one's last line and chapter two's first
			// once each. Nothing played after the baseline comes back, and the lamp keeps the
			// value saved with it.
			Assert.Equal(1, Count(host, "A second chapter begins."));
			Assert.Equal(1, Count(host, "The first chapter ends here."));
			Assert.False(Shows(host, "The lamp is off now."));
			Assert.Equal("on", Variable("$lamp"));
			Assert.Equal("", Variable("$CurrentMusicName"));
			// The music name is empty and the comeback is NO_TIME, so the away state is not
			// carried into the restart.
			Assert.Equal("NO_TIME", Variable("$TimeComeback"));
		}

		[Fact]
		public void AnInterludeLeftHalfWayGoesOnWithItsTimeLessTheTimeAway()
		{
			string data = TestHost.NewDataFolder();
			GameHost host = TestHost.Start(5, data);
			FlowController.instance.scriptName = "SaveTestInterlude";
			// Waits until at most 40 seconds remain, so the quit falls partway through the
			// interlude.
			Until(host, () => InterludeController.instance != null && InterludeController.instance.remainingSeconds <= 40);
			int left = InterludeController.instance.remainingSeconds;
			host.Quit();

			host = TestHost.Start(5, data);
			// Stored right after the new start, making the last session appear to have ended 25
			// seconds before it.
			PlayerPrefsUtils.StoreLastSessionEndDate(DateTime.Now.AddSeconds(-25).ToBinary().ToString());
			Until(host, () => InterludeController.instance != null);
			int away = PersistentDataController.instance.GetTimeAwaySinceLastSession();
			// Allows up to two extra seconds of real time passing before the measure.
			Assert.InRange(away, 25, 27);
			// The interlude resumes with the time it had left minus the time away: with 40 left
			// and 25 away, 15 remain.
			Assert.Equal(left - away, InterludeController.instance.remainingSeconds);
		}

		// ---- the rules that play rests on ----

		static void SetVariable(string name, string value) { FlowController.instance.variableStorage.SetValue(name, new Yarn.Value(value)); }

		/// <summary>
		/// Bands of 30 min, 2 h, 8 h, 24 h, 48 h and 28 days, scaled by the trust the character has (1.2 at 1, 1.25 at 3,
		/// 0.5 at -3).
		/// </summary>
		[Theory]
		[InlineData(0.45, "0", "NO_TIME")]
		[InlineData(0.55, "0", "SHORT")]
		[InlineData(0.55, "1", "NO_TIME")]
		[InlineData(3, "0", "MEDIUM")]
		[InlineData(9, "0", "LONG")]
		[InlineData(26, "0", "EXCESSIVE_1")]
		[InlineData(26, "3", "LONG")]
		[InlineData(13, "-3", "EXCESSIVE_1")]
		[InlineData(50, "0", "EXCESSIVE_2")]
		[InlineData(29 * 24, "0", "EXCESSIVE_3")]
		public void TheAbsenceIsClassedByItsLengthAndTheTrust(double hours, string trust, string expected)
		{
			TestHost.Start(5);
			// The session end is set the given hours before the game's own clock. Worked through
			// the bands: 0.55 h is 33 min, over 30 min, so SHORT at trust 0. Trust 1 stretches the
			// band to 36 min, giving NO_TIME. At trust 3, 24 h becomes 30 h, so 26 h is LONG; at
			// trust -3 it becomes 12 h, so 13 h is EXCESSIVE_1.
			PlayerPrefsUtils.StoreLastSessionEndDate(TimeController.instance.GetSecureNow().AddHours(-hours).ToBinary().ToString());
			SetVariable("$currentTrustLevelHistory", trust);
			// Runs the classification at once instead of waiting for the scene to reach it.
			PersistentDataController.instance.StartPlayingCallback();
			Assert.Equal(expected, Variable("$TimeComeback"));
			// The total away is stored in whole seconds, truncated: 0.45 h gives 1620.
			Assert.Equal((int)(hours * 3600), PlayerPrefsUtils.RetrieveTotalTimeAway());
		}

		/// <summary>Hours away lower the trust (and a long absence the bonding), more so as the mood the character was left in.</summary>
		[Theory]
		[InlineData("SHORT", "ANGRY", "0", "5")]
		[InlineData("MEDIUM", "CALM", "-1", "5")]
		[InlineData("MEDIUM", "LONELY", "-2", "4")]
		[InlineData("LONG", "IGNORED", "-2", "1")]
		[InlineData("LONG", "ANGRY", "-3", "0")]
		[InlineData("EXCESSIVE_1", "ANGRY", "0", "5")]
		public void TrustAfterTheAbsenceFollowsItsLengthAndTheMoodLeft(string absence, string mood, string trust, string bonding)
		{
			TestHost.Start(5);
			SetVariable("$currentTrustLevelHistory", "0");
			SetVariable("$bonding", "5");
			// Starting from trust 0 and bonding 5: LONG with ANGRY ends at -3 and 0, while
			// EXCESSIVE_1 leaves both unchanged.
			RelationModifier.ChangeRelationAfterAwayTime(1, absence, mood);
			Assert.Equal(trust, Variable("$currentTrustLevelHistory"));
			Assert.Equal(bonding, Variable("$bonding"));
		}

		[Fact]
		public void AWipeKeepsTheSettingsTheTrophiesAndTheGlobalVariablesOnly()
		{
			TestHost.Start(5);
			string folder = PersistenceWrapper.PersistenceFilesPath();
			string[] progress = { "CURRENT_SAVE.txt", "CURRENT_SCRIPT.txt", "1_BASELINE_SAVE.txt", "1_BASELINE_SCRIPT.txt" };
			// Each file is given one variable line in the save format, so only its existence after
			// the wipe matters.
			foreach (string file in progress) File.WriteAllText(Path.Combine(folder, file), "$a=String:b");
			File.WriteAllText(Path.Combine(folder, "GLOBAL_SAVE.txt"), "$gameCompleted=String:yes");
			PlayerPrefsUtils.StoreChapter("Chapter2");
			PlayerPrefsUtils.StoreSaveFileCount(1);
			PlayerPrefsUtils.StoreTotalTimeAway(500);
			PlayerPrefsUtils.StoreItemSeen(2);
			PlayerPrefsUtils.StoreLanguage("es");
			PlayerPrefsUtils.StoreTextSpeed(2);
			PlayerPrefsUtils.StoreTrophy("ENDINGS1");

			// Afterwards the progress files, chapter, save count, time away and seen items are
			// reset. The global save, language, text speed and trophy are kept.
			PersistentDataController.instance.ClearAllPersistentData();

			Assert.All(progress, file => Assert.False(File.Exists(Path.Combine(folder, file))));
			Assert.True(File.Exists(Path.Combine(folder, "GLOBAL_SAVE.txt")));
			Assert.Equal("Unset", PlayerPrefsUtils.RetrieveChapter());
			Assert.Equal(0, PlayerPrefsUtils.RetrieveSaveFileCount());
			Assert.Equal(0, PlayerPrefsUtils.RetrieveTotalTimeAway());
			Assert.Equal(0, PlayerPrefsUtils.RetrieveItemSeen(2));
			Assert.Equal("es", PlayerPrefsUtils.RetrieveLanguage());
			Assert.Equal(2, PlayerPrefsUtils.RetrieveTextSpeed(1));
			Assert.Equal(1, PlayerPrefsUtils.RetrieveTrophy("ENDINGS1"));
		}
	}
}
