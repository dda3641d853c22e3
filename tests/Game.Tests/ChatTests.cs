using System;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;
using static Game.Tests.TestHost;

namespace Game.Tests
{
	/// <summary>The story chat through the scene table, on the small script Data/ChatTest.json.</summary>
	[Collection("Engine")]
	public class ChatTests
	{
		/// <summary>Scene 5 with the test script in place of the first chapter (before its start event comes).</summary>
		static GameHost StartChat(string data = null)
		{
			GameHost host = TestHost.Start(5, data);
			FlowController.instance.scriptName = "ChatTest";
			return host;
		}

		[Fact]
		public void LinesShowAndTheChosenReplyLeadsToItsBranch()
		{
			string data = TestHost.NewDataFolder();
			GameHost host = StartChat(data);
			Until(host, () => Shows(host, "Can you read me?"));
			Assert.Equal(6, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
			Reply(host, "YES");
			Until(host, () => Shows(host, "Good, you can read me."));
			Assert.True(Shows(host, "Yes, I can read you."));
			Assert.False(Shows(host, "You do not trust me."));
			Assert.Equal("yes", Variable("$heard"));
			Assert.Equal("3", Variable("$bonding"));
			// the room the branch unlocks is reported, and its trophy counted and kept for the menu's stats
			Assert.Contains(DeltaDNA.DDNA.Instance.RecordedEvents, e => e.Name == "onRoomUnlocked" && (int)e.Parameters["roomID"] == 1);
			Assert.Equal(1, TrophyController.instance.GetTrophiesForRoomCategory().Count(t => t.isAchieved));
			Assert.Equal(1, PlayerPrefsUtils.RetrieveTrophy("ROOMS1"));

			// more lines than the chat's view holds: the newest line shows with its replies, and again after a restart
			Until(host, () => Shows(host, "LEFT"), 90);
			Assert.True(Shows(host, "Which door now?"));
			Assert.False(Shows(host, "Can you read me?"));
			host.Quit();
			host = TestHost.Start(5, data);
			Until(host, () => Shows(host, "LEFT"));
			Assert.True(Shows(host, "Which door now?"));
			Assert.False(Shows(host, "Can you read me?"));
		}

		[Fact]
		public void TheOtherReplyIsTypedWithItsCorrectionAndItsBranchReadsTheTrustFunction()
		{
			GameHost host = StartChat();
			Reply(host, "NO");
			Until(host, () => Shows(host, "You do not trust me."));
			// "Nope{3}o." is typed as "Nope", three letters deleted, then "o."
			Assert.True(Shows(host, "No."));
			Assert.False(Shows(host, "Good, you can read me."));
			Assert.Equal("no", Variable("$heard"));
			Assert.Equal("-3", Variable("$currentTrustLevelHistory"));
		}

		[Fact]
		public void ASecondSessionGoesOnFromTheSavedStepWithoutRepeatingTheChat()
		{
			string data = TestHost.NewDataFolder();
			GameHost host = StartChat(data);
			Until(host, () => Shows(host, "YES"));
			host.Quit();

			host = TestHost.Start(5, data);
			Until(host, () => Shows(host, "YES"));
			Assert.Equal(1, Count(host, "Can you read me?"));
			Reply(host, "YES");
			Until(host, () => Shows(host, "Good, you can read me."));
			Assert.True(Shows(host, "I am here again. Where were we?"));
			Assert.Equal(1, Count(host, "Can you read me?"));
		}
	}
}
