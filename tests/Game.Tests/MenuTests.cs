using System.Collections;
using System.IO;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
	/// <summary>From the start to the game: boot, main menu and its panels, intro, loading, and the story's scenes.</summary>
	[Collection("Engine")]
	public class MenuTests
	{
		static int Scene { get { return SceneManager.GetActiveScene().buildIndex; } }

		static GameHost Menu(string data = null)
		{
			GameHost host = TestHost.Start(0, data);
			host.Wait(3);
			return host;
		}

		static float Alpha(string name) { return GameObject.Find(name).GetComponent<CanvasGroup>().alpha; }

		static void Do(GameHost host, params string[] commands)
		{
			foreach (string c in commands) host.Command(c);
		}

		// ---- jobs ----

		[Fact]
		public void BootReachesTheMenu()
		{
			GameHost host = Menu();
			Assert.Equal(2, Scene);
			Assert.True(PlatformsWrapper.instance.isDataRetrieved);
			Assert.Contains("Continue", host.Screen());
			Assert.Equal(0, Engine.exceptionCount);
		}

		[Fact]
		public void ChosenTextSpeedAndBrightnessAreKeptAfterARestart()
		{
			string data = TestHost.NewDataFolder();
			GameHost host = Menu(data);
			Do(host, "click SettingsItem", "wait 2", "click FastSpeed", "click LighterButton");
			host.Quit();
			Menu(data);
			Assert.Equal(GameSettings.TextSpeed.FAST, GameSettings.instance.currentTextSpeed);
			Assert.Equal(0.6f, Camera.main.GetComponent<GammaControl>().brightnessAmount, 3);
		}

		[Fact]
		public void LanguageAsksThenSwitchesTheTextsAndWipesTheProgressAndIsKeptAfterARestart()
		{
			string data = TestHost.NewDataFolder();
			GameHost host = Menu(data);
			PlayerPrefsUtils.StoreChapter("Chapter2");
			Do(host, "click LanguagesItem", "wait 2", "click Spanish");
			Assert.True(WarningChangeLanguage.instance.isShown);
			Assert.Equal("Chapter2", PlayerPrefsUtils.RetrieveChapter());
			Do(host, "click LanguageYES", "wait 1");
			Assert.Equal("es", I2.Loc.LocalizationManager.CurrentLanguageCode);
			Assert.Contains("\"Idioma\"", host.Screen());
			Assert.Equal("Unset", PlayerPrefsUtils.RetrieveChapter());
			host.Quit();
			host = Menu(data);
			Assert.Equal("es", I2.Loc.LocalizationManager.CurrentLanguageCode);
			Assert.Contains("\"Idioma\"", host.Screen());
		}

		[Fact]
		public void ClearDataAsksThenWipes()
		{
			GameHost host = Menu();
			PlayerPrefsUtils.StoreChapter("Chapter2");
			Do(host, "click ClearDataItem", "wait 2", "click ClearYes", "wait 1");
			Assert.True(WarningResetGame.instance.isShown);
			Assert.Equal("Chapter2", PlayerPrefsUtils.RetrieveChapter());
			Do(host, "click ResetYES", "wait 1");
			Assert.Equal("Unset", PlayerPrefsUtils.RetrieveChapter());
		}

		[Fact]
		public void CloudSaveThenLoadBringsTheProgressBackThroughTheSplash()
		{
			GameHost host = Menu();
			PlayerPrefsUtils.StoreChapter("Chapter2");
			Do(host, "click LoginButton", "click ClearDataItem", "wait 2", "click SaveCloud", "click CloudYES", "wait 1");
			Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, AndroidPersistence.CLOUD_SLOT_FILE)));
			PlayerPrefsUtils.StoreChapter("Chapter1");
			Do(host, "click LoadCloud", "click CloudYES", "wait 7");
			Assert.Equal(2, Scene);
			Assert.Equal("Chapter2", PlayerPrefsUtils.RetrieveChapter());
		}

		[Fact]
		public void CreditsTurnTheirPagesAndClose()
		{
			GameHost host = Menu();
			Do(host, "click CreditsButton", "wait 1", "click NextCreditsButton");
			Assert.True(Credits2Controller.instance.isShown);
			Assert.Contains("Thanks for playing", host.Screen());
			Do(host, "click CloseCreditsButton", "wait 1");
			Assert.False(Credits2Controller.instance.isShown);
		}

		[Fact]
		public void BackKeyOnTheMenuLeavesTheGame()
		{
			Application.isEditor = true;
			GameHost host = Menu();
			Do(host, "key Escape");
			Assert.True(host.HasQuit);
		}

		[Fact]
		public void ContinueGoesThroughTheIntroAndLoadingIntoTheChatAtTheChosenSpeed()
		{
			GameHost host = Menu();
			Do(host, "click SettingsItem", "wait 2", "click FastSpeed", "click BackButton", "wait 2", "click ContinueButton");
			Assert.True(PlatformsWrapper.instance.isUserLoggedIn());
			Assert.Equal(2, Scene);
			Do(host, "click ContinueButton", "wait 2");
			Assert.Equal(3, Scene);
			host.Wait(7);
			Assert.Equal(4, Scene);
			Do(host, "key Mouse0", "wait 6");
			Assert.Equal(6, Scene);
			Assert.Contains("Hello? Can anybody read this?", host.Screen());
			Assert.Equal(0.015f, TestHost.Field<float>(Object.FindObjectOfType<SentenceIndexCallback>(), "current_K_CHARACTER_DELAY"));
		}

		[Fact]
		public void QuittingTheChatReturnsToTheMenuAndContinueComesBack()
		{
			GameHost host = Menu();
			Do(host, "click ContinueButton", "click ContinueButton", "wait 9", "key Mouse0", "wait 6", "click PowerButton", "click DisconnectButton", "wait 3");
			Assert.Equal(2, Scene);
			Do(host, "click ContinueButton", "wait 9", "key Mouse0", "wait 6");
			Assert.Equal(6, Scene);
			Assert.Contains("Hello? Can anybody read this?", host.Screen());
		}

		[Fact]
		public void DebugChapterLoaderStartsTheGameFromTheChosenChapter()
		{
			GameHost host = TestHost.Start(0);
			GameCompileProperties.instance.isChapterLoaderVisible = true;
			host.Wait(3);
			Do(host, "click LoadChapterItem", "wait 2", "click Chapter2Item", "wait 1");
			Assert.Equal(3, Scene);
			Assert.Equal("Chapter2", PlayerPrefsUtils.RetrieveChapter());
		}

		// ---- the story's scenes, opened by FlowController's commands and ended by their controllers ----

		/// <summary>The game's flow and chat as the game scene holds them (the story waiting), over the menu.</summary>
		static FlowController Flow(GameHost host)
		{
			Engine.BeginBuild();
			Host.Scenes.ChatObjects(false);
			Engine.EndBuild();
			host.Frames(2);
			return FlowController.instance;
		}

		static IEnumerator Until(IEnumerator command, bool[] ended)
		{
			yield return command;
			ended[0] = true;
		}

		[Theory]
		[InlineData("PlayStatsScene", 10)]
		[InlineData("PlayPessoaSentence", 8)]
		[InlineData("PlayCutScene", 7)]
		[InlineData("PlayFinale", 29)]
		[InlineData("PlayCredits", 28)]
		public void StoryScenesOpenAndEndTheirCommand(string command, int scene)
		{
			GameHost host = Menu();
			FlowController flow = Flow(host);
			bool[] ended = new bool[1];
			IEnumerator run = command == "PlayStatsScene" ? flow.PlayStatsScene("Chapter_1")
				: command == "PlayPessoaSentence" ? flow.PlayPessoaSentence("S1", "1")
				: command == "PlayCutScene" ? flow.PlayCutScene("CS_1_1")
				: command == "PlayFinale" ? flow.PlayFinale() : flow.PlayCredits();
			flow.StartCoroutine(Until(run, ended));
			host.Wait(2);
			Assert.Equal(scene, Scene);
			if (scene == 10)
			{
				Assert.Contains("\"Chapter 1\"", host.Screen());
				Do(host, "click ContinueButton");
			}
			for (int i = 0; i < 400 && !ended[0]; i++) host.Wait(1);
			Assert.True(ended[0]);
		}

		[Fact]
		public void ChapterSceneTypesTheTitle()
		{
			GameHost host = Menu();
			FlowController flow = Flow(host);
			flow.StartCoroutine(flow.PlayStartChapterScene("Chapter_2", "The_key", "6.5"));
			host.Wait(4);
			Assert.Equal(11, Scene);
			Assert.Contains("CHAPTER 2", host.Screen());
		}

		[Theory]
		[InlineData("ExitButton ExitYesButton", 2)]
		[InlineData("ContinueButton", 3)]
		[InlineData("RestartGameButton", 3)]
		public void KillSceneShowsTheDeathMenuWhoseButtonsLeave(string buttons, int scene)
		{
			GameHost host = Menu();
			FlowController flow = Flow(host);
			PlayerPrefsUtils.StoreChapter("Chapter2");
			flow.StartCoroutine(flow.PlayKillScene("Kill1", "KillRoom"));
			host.Wait(2);
			Assert.Equal(9, Scene);
			Assert.Equal(0, Alpha("KillButtons"));
			host.Wait(4);
			Assert.Equal(1, Alpha("KillButtons"));
			foreach (string button in buttons.Split(' ')) Do(host, "click " + button);
			host.Wait(2);
			Assert.Equal(scene, Scene);
			Assert.Equal(buttons == "ExitButton ExitYesButton" ? "Chapter2" : "Unset", PlayerPrefsUtils.RetrieveChapter());
		}

		// ---- rules ----

		[Theory]
		[InlineData("LanguagesItem", "LanguagesPanel")]
		[InlineData("SettingsItem", "TextSpeedPanel BrightnessPanel")]
		[InlineData("StatsItem", "StatsPanel")]
		[InlineData("ClearDataItem", "ClearPanel")]
		public void EachItemOpensItsPanelsAndBackClosesThem(string item, string panels)
		{
			GameHost host = Menu();
			Do(host, "click " + item, "wait 2");
			foreach (string panel in panels.Split(' ')) Assert.Equal(1, Alpha(panel));
			Do(host, "click BackButton", "wait 2");
			foreach (string panel in panels.Split(' ')) Assert.Equal(0, Alpha(panel));
		}

		[Fact]
		public void AnsweringNoKeepsLanguageAndProgress()
		{
			GameHost host = Menu();
			PlayerPrefsUtils.StoreChapter("Chapter2");
			Do(host, "click LanguagesItem", "wait 2", "click Spanish", "click LanguageNO", "click ClearDataItem", "wait 2", "click ClearYes", "click ResetNO", "wait 1");
			Assert.Equal("en", I2.Loc.LocalizationManager.CurrentLanguageCode);
			Assert.Equal("Chapter2", PlayerPrefsUtils.RetrieveChapter());
		}

		[Fact]
		public void CloudSaveWithoutSignInSavesNothing()
		{
			GameHost host = Menu();
			Do(host, "click ClearDataItem", "wait 2", "click SaveCloud", "click CloudYES", "wait 1");
			Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, AndroidPersistence.CLOUD_SLOT_FILE)));
			Assert.Contains("Not signed in", host.Screen());
		}
	}
}
