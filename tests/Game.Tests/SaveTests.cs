using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Host;
using UnityEngine;
using Xunit;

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
			FlowController.instance.scriptName = "SaveTest";
			// the key is given: its description shows until the player closes it
			Until(host, () => InventoryController.instance.descriptionController.gameObject.activeSelf);
			host.Command("pad Action1");
			return host;
		}

		static void Until(GameHost host, Func<bool> done, float seconds = 40, [System.Runtime.CompilerServices.CallerLineNumber] int line = 0)
		{
			for (int i = 0; i < seconds * 30 && !done(); i++) host.Frames(1);
			Assert.True(done(), "line " + line + "\n" + host.Screen());
		}

		static int Count(GameHost host, string text) { return host.Screen().Split("\"" + text + "\"").Length - 1; }

		static bool Shows(GameHost host, string text) { return Count(host, text) > 0; }

		static void Reply(GameHost host, string button)
		{
			Until(host, () => Shows(host, button));
			InputButtonScript reply = UnityEngine.Object.FindObjectsOfType<InputButtonScript>().First(b => b.buttonText.text == button);
			host.Command("click " + reply.name);
			SendButtonController send = UnityEngine.Object.FindObjectsOfType<SendButtonController>()[0];
			Until(host, () => TestHost.Field<bool>(send, "isSentenceFinished"));
			host.Command("click SendButton");
		}

		static string Variable(string name) { return FlowController.instance.variableStorage.GetValue(name).AsString; }

		/// <summary>As the player's clock moves: the saved end of the last session, moved back.</summary>
		static void MoveSessionEndBack(string data, TimeSpan time)
		{
			string file = Path.Combine(data, "PlayerPrefs.json");
			JsonNode prefs = JsonNode.Parse(File.ReadAllText(file));
			long end = long.Parse((string)prefs["strings"]["LastSessionEndDate"]);
			prefs["strings"]["LastSessionEndDate"] = DateTime.FromBinary(end).Subtract(time).ToBinary().ToString();
			File.WriteAllText(file, prefs.ToJsonString());
		}

		// ---- jobs ----

		[Fact]
		public void QuitThenContinueShowsTheSameChatWithTheVariablesAndTheItemAndGoesOnFromTheStep()
		{
			string data = TestHost.NewDataFolder();
			GameHost host = Chat(data);
			Until(host, () => Shows(host, "KEEP"));
			host.Quit();

			host = TestHost.Start(5, data);
			Until(host, () => Shows(host, "KEEP"));
			Assert.Equal(1, Count(host, "The lamp is on."));
			Assert.Equal(1, Count(host, "Keep this key."));
			Assert.Equal("on", Variable("$lamp"));
			Assert.Equal((int)InventoryController.ItemState.NewItem, InventoryController.instance.GetItemState(2));
			Reply(host, "KEEP");
			Until(host, () => Shows(host, "The first chapter ends here."));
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

			host = TestHost.Start(5, data);
			Until(host, () => Shows(host, "KEEP"));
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
			Assert.Equal(1, PlayerPrefsUtils.RetrieveSaveFileCount());
			Assert.True(File.Exists(Path.Combine(data, "persistent", "1_BASELINE_SAVE.txt")));
			host.Quit();
			MoveSessionEndBack(data, TimeSpan.FromHours(30));

			host = TestHost.Start(5, data);
			Until(host, () => Shows(host, "Chapter"));
			Assert.Equal("EXCESSIVE_1", Variable("$TimeComeback"));
			Assert.Equal(12, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
			host.Command("click ChangeChapterButton");
			host.Wait(2);
			Assert.Contains("\"Chapter 2\\n\"", host.Screen());
			host.Command("click Cell 1");
			Until(host, () => UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == 4);
			host.Wait(7);
			host.Command("key Mouse0");
			Until(host, () => Shows(host, "GO"));
			Assert.Equal(1, Count(host, "A second chapter begins."));
			Assert.Equal(1, Count(host, "The first chapter ends here."));
			Assert.False(Shows(host, "The lamp is off now."));
			Assert.Equal("on", Variable("$lamp"));
			Assert.Equal("NO_TIME", Variable("$TimeComeback"));
		}
	}
}
