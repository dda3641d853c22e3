/*
 * Drives the game from a cold start through the menu, its panels and the whole story by feeding
 * text commands to a GameHost, then checks scene indices, singleton state, stored prefs and the
 * rendered screen text. Each test starts its own host through Menu or TestHost.Start. Tests that
 * must outlast a restart pass one data folder to both starts, quitting the first host in between.
 * Commands run strictly in order, so the "wait N" entries between clicks let fades and scene loads
 * settle before the next click. The Engine collection keeps these tests from running in parallel
 * with the other classes in that collection.
 */
using System.IO;
using Host;
using UnityEngine;
using Xunit;
using static Game.Tests.TestHost;

namespace Game.Tests
{
	/// <summary>From the start to the game: boot, main menu and its panels, intro, loading, and the story's scenes.</summary>
	[Collection("Engine")]
	public class MenuTests
	{
		/// <summary>
		/// Starts at scene index 0, on the given data folder when one is passed, and waits three
		/// seconds of game time so the boot has reached the menu before any test clicks.
		/// </summary>
		static GameHost Menu(string data = null)
		{
			GameHost host = TestHost.Start(0, data);
			host.Wait(3);
			return host;
		}

		/// <summary>
		/// Reads a panel's fade value: the panel tests below expect 1 once it is open and 0 once
		/// Back has closed it.
		/// </summary>
		static float Alpha(string name) { return GameObject.Find(name).GetComponent<CanvasGroup>().alpha; }

		/// <summary>
		/// Commands run one after another in the order given; none is skipped or retried.
		/// </summary>
		static void Do(GameHost host, params string[] commands)
		{
			foreach (string c in commands) host.Command(c);
		}

		// ---- played as the player plays them ----

		[Fact]
		public void BootReachesTheMenu()
		{
			GameHost host = Menu();
			// After boot the menu is expected at build index 2, with platform data already fetched
			// and no exception counted by the engine.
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
			// The wait lets the settings panels open before their buttons are clicked.
			Do(host, "click SettingsItem", "wait 2", "click FastSpeed", "click LighterButton");
			host.Quit();
			// This second start reads the same folder, so the asserts see what the first session
			// stored, not defaults.
			Menu(data);
			Assert.Equal(GameSettings.TextSpeed.FAST, GameSettings.instance.currentTextSpeed);
			// Compared to three decimal places, so small float rounding in the stored brightness
			// does not fail the check.
			Assert.Equal(0.6f, Camera.main.GetComponent<GammaControl>().brightnessAmount, 3);
		}

		[Fact]
		public void LanguageAsksThenSwitchesTheTextsAndWipesTheProgressAndIsKeptAfterARestart()
		{
			string data = TestHost.NewDataFolder();
			GameHost host = Menu(data);
			PlayerPrefsUtils.StoreChapter("Chapter2");
			Do(host, "click LanguagesItem", "wait 2", "click Spanish");
			// Choosing a language only raises the warning; the stored chapter is still there until
			// the answer is given.
			Assert.True(WarningChangeLanguage.instance.isShown);
			Assert.Equal("Chapter2", PlayerPrefsUtils.RetrieveChapter());
			Do(host, "click LanguageYES", "wait 1");
			Assert.Equal("es", I2.Loc.LocalizationManager.CurrentLanguageCode);
			Assert.Contains("\"Idioma\"", host.Screen());
			// After YES, the language is switched and the progress is wiped, and RetrieveChapter
			// then gives "Unset".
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
			// ClearYes only raises the reset warning; the progress survives until ResetYES.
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
			// Signs in first; CloudSaveWithoutSignInSavesNothing shows that without LoginButton no
			// slot file is written.
			Do(host, "click LoginButton", "click ClearDataItem", "wait 2", "click SaveCloud", "click CloudYES", "wait 1");
			Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, AndroidPersistence.CLOUD_SLOT_FILE)));
			// Overwriting the chapter after the save makes the load observable: Chapter2 can only
			// come back from the cloud slot.
			PlayerPrefsUtils.StoreChapter("Chapter1");
			// Seven seconds cover the splash that the load passes through before the menu at index
			// 2 comes up again.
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
			// The first Continue click signs in and leaves the menu up; only a second click moves
			// on to scene 3.
			Assert.True(PlatformsWrapper.instance.isUserLoggedIn());
			Assert.Equal(2, Scene);
			Do(host, "click ContinueButton", "wait 2");
			Assert.Equal(3, Scene);
			// Seven more seconds take the game from index 3 to 4; a Mouse0 press and six seconds
			// then reach the chat at 6.
			host.Wait(7);
			Assert.Equal(4, Scene);
			Do(host, "key Mouse0", "wait 6");
			Assert.Equal(6, Scene);
			Assert.Contains("Hello? Can anybody read this?", host.Screen());
			// Reads the private delay field by reflection; 0.015 is the value expected after
			// FastSpeed was chosen above.
			Assert.Equal(0.015f, TestHost.Field<float>(Object.FindObjectOfType<SentenceIndexCallback>(), "current_K_CHARACTER_DELAY"));
		}

		[Fact]
		public void QuittingTheChatReturnsToTheMenuAndContinueComesBack()
		{
			GameHost host = Menu();
			Do(host, "click ContinueButton", "click ContinueButton");
			// each time the loading screen shows, it reads loading until the load is done
			Until(host, () => Scene == 4);
			Do(host, "wait 0.2");
			// Checked on both visits to the loading screen, so a second visit that starts out
			// already "Loaded" fails too.
			Assert.DoesNotContain("\"Loaded\"", host.Screen());
			// PowerButton then DisconnectButton leaves the chat; three seconds later the menu at
			// index 2 is expected.
			Do(host, "wait 9", "key Mouse0", "wait 6", "click PowerButton", "click DisconnectButton", "wait 3");
			Assert.Equal(2, Scene);
			Do(host, "click ContinueButton");
			Until(host, () => Scene == 4);
			Do(host, "wait 0.2");
			Assert.DoesNotContain("\"Loaded\"", host.Screen());
			Do(host, "wait 9", "key Mouse0", "wait 6");
			Assert.Equal(6, Scene);
			Assert.Contains("Hello? Can anybody read this?", host.Screen());
		}

		[Fact]
		public void DebugChapterLoaderStartsTheGameFromTheChosenChapter()
		{
			GameHost host = TestHost.Start(0);
			// Set before waiting out the boot, so the menu that comes up offers LoadChapterItem.
			GameCompileProperties.instance.isChapterLoaderVisible = true;
			host.Wait(3);
			Do(host, "click LoadChapterItem", "wait 2", "click Chapter2Item", "wait 1");
			Assert.Equal(3, Scene);
			Assert.Equal("Chapter2", PlayerPrefsUtils.RetrieveChapter());
		}

		// ---- the story's scenes, as the shipped story calls them ----

		/// <summary>Frames until done holds, for at most that many seconds of game time.</summary>
		static void Until(GameHost host, System.Func<bool> done, float seconds = 60, [System.Runtime.CompilerServices.CallerLineNumber] int line = 0) { TestHost.Until(host, done, seconds, line); }

		/// <summary>From the menu through both chapters: the pet question, the stats and the second chapter's title between them, the
		/// key that kills (the death menu restarts the chapter), the house with the cat and the firefly, the wall, the
		/// furnace and the battle, then the cutscene, the ending, the sentence, the credits and the finale.</summary>
		[Fact]
		public void TheStoryPlaysEachSceneOnceToItsEndAndTheMenuCountsTheEnding()
		{
			GameHost host = Menu();
			System.Collections.Generic.List<int> scenes = new System.Collections.Generic.List<int>();
			// Subscribed only after the menu is up, so the list holds just the scenes the story
			// loads, in order, by build index.
			UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => scenes.Add(scene.buildIndex);
			Do(host, "click ContinueButton", "click ContinueButton", "wait 9", "key Mouse0");
			Until(host, () => Scene == 6 && FlowController.instance.nameInputField.gameObject.activeInHierarchy);
			Do(host, "type Ann", "click SendButton");
			TestHost.Reply(host, "HELP");
			ToTheItem(host);
			Do(host, "click CloseItemButton");
			// Allowed 120 seconds instead of the default 60, because the chat runs on until it
			// offers CAT.
			Until(host, () => TestHost.Shows(host, "CAT"), 120);
			TestHost.Reply(host, "CAT");
			Until(host, () => Scene == 10 && TestHost.Shows(host, "Chapter 1"), 90);
			Do(host, "click ContinueButton", "wait 3");
			Assert.Contains("\"CHAPTER 2\"", host.Screen());

			TestHost.Reply(host, "USE IT");
			// Waits until the death menu's buttons are fully faded in. The kill theory below
			// checks the same alpha: 0 on arrival and 1 after six seconds.
			Until(host, () => Active("KillButtons") && Alpha("KillButtons") == 1);
			// On the death menu, ContinueButton leads back to index 3, which starts the chapter
			// over (see the theory's ContinueButton row).
			Do(host, "click ContinueButton");
			Until(host, () => Scene == 4);
			Do(host, "wait 6", "key Mouse0");
			TestHost.Reply(host, "KEEP IT");
			Until(host, () => Scene == 12);
			Assert.True(Active("Cat") && Active("Firefly"));
			Until(host, () => Scene == 6, 90);
			TestHost.Reply(host, "WALL");
			Until(host, () => Scene == 17);
			// Clicks the bricks in the order the controller's solution list holds them.
			foreach (string brick in BricksController.instance.solutionBricks) host.Command("click Brick_" + brick);
			TestHost.Reply(host, "FURNACE");
			Until(host, () => Scene == 25);
			// Pairs part i with the viewer named by the i-th letter: i = 0 clicks Pieza_0 then
			// Visor_C, and i = 4 clicks Pieza_4 then Visor_D.
			for (int i = 0; i < 5; i++) Do(host, "click Pieza_" + i, "click Visor_" + "CAEBD"[i]);
			Do(host, "click Manivela");
			Until(host, () => Scene == 27 && Object.FindObjectOfType<FinalBattleController>().replyButton.interactable);
			// Three replies, 1.5 seconds apart.
			for (int i = 0; i < 3; i++) Do(host, "click ReplyButton", "wait 1.5");
			// Up to 400 seconds for everything after the battle to play out and return to the
			// menu.
			Until(host, () => Scene == 2, 400);

			// The full load order. The run 9, 3, 4, 5, 6 in the middle is the death menu
			// restarting the chapter, and the closing 3, 2 is the return to the menu.
			Assert.Equal(new[] { 3, 4, 5, 6, 13, 6, 12, 6, 10, 11, 6, 9, 3, 4, 5, 6, 12, 6, 17, 6, 25, 6, 27, 6, 7, 6, 8, 28, 29, 3, 2 }, scenes);
			// the finished game starts anew from the menu; the ending's trophy stays
			Assert.Equal("Unset", PlayerPrefsUtils.RetrieveChapter());
			Do(host, "click StatsItem", "wait 2");
			// The stats panel counts the single ending reached out of seven.
			Assert.Contains("Count: \"1 / 7\"", host.Screen());
			Assert.Equal(0, Engine.exceptionCount);
		}

		[Fact]
		public void TheChapterTitleWaitsLongerForItsFirstLetter()
		{
			GameHost host = TestHost.Start(11);
			host.Wait(1);
			ChapterTitleController.instance.SetChapterStart("CHAPTER 2", "The key", 6.5f);
			// Two frames after the chapter start is set, the title text must still be empty: the
			// first letter waits.
			host.Frames(2);
			Assert.Equal("", GameObject.Find("ChapterTitle").GetComponent<UnityEngine.UI.Text>().text);
			Until(host, () => host.Screen().Contains("\"CHAPTER 2\"") && host.Screen().Contains("\"The key\""));
		}

		[Theory]
		[InlineData("ExitButton ExitYesButton", 2)]
		[InlineData("ContinueButton", 3)]
		[InlineData("RestartGameButton", 3)]
		public void KillSceneShowsTheDeathMenuWhoseButtonsLeave(string buttons, int scene)
		{
			GameHost host = TestHost.Story("Chapter2", "E_0");
			TestHost.Reply(host, "USE IT");
			Until(host, () => Scene == 9);
			// The buttons are invisible on arrival and fully shown after six seconds.
			Assert.Equal(0, Alpha("KillButtons"));
			host.Wait(6);
			Assert.Equal(1, Alpha("KillButtons"));
			// Each space-separated button is clicked in turn, so "ExitButton ExitYesButton"
			// answers the exit prompt too.
			foreach (string button in buttons.Split(' ')) Do(host, "click " + button);
			host.Wait(2);
			Assert.Equal(scene, Scene);
			// Only exiting keeps Chapter2 stored; Continue and RestartGameButton both go to index
			// 3 with the chapter reset to "Unset".
			Assert.Equal(buttons == "ExitButton ExitYesButton" ? "Chapter2" : "Unset", PlayerPrefsUtils.RetrieveChapter());
		}

		// ---- the rules that play rests on ----

		[Theory]
		[InlineData("LanguagesItem", "LanguagesPanel")]
		[InlineData("SettingsItem", "TextSpeedPanel BrightnessPanel")]
		[InlineData("StatsItem", "StatsPanel")]
		[InlineData("ClearDataItem", "ClearPanel")]
		public void EachItemOpensItsPanelsAndBackClosesThem(string item, string panels)
		{
			GameHost host = Menu();
			Do(host, "click " + item, "wait 2");
			// Settings opens two panels, so the list is split on spaces and each panel is checked.
			foreach (string panel in panels.Split(' ')) Assert.Equal(1, Alpha(panel));
			Do(host, "click BackButton", "wait 2");
			foreach (string panel in panels.Split(' ')) Assert.Equal(0, Alpha(panel));
		}

		[Fact]
		public void AnsweringNoKeepsLanguageAndProgress()
		{
			GameHost host = Menu();
			PlayerPrefsUtils.StoreChapter("Chapter2");
			// Both warnings are answered NO in one run, which must leave language and chapter as
			// they were.
			Do(host, "click LanguagesItem", "wait 2", "click Spanish", "click LanguageNO", "click ClearDataItem", "wait 2", "click ClearYes", "click ResetNO", "wait 1");
			Assert.Equal("en", I2.Loc.LocalizationManager.CurrentLanguageCode);
			Assert.Equal("Chapter2", PlayerPrefsUtils.RetrieveChapter());
		}

		[Fact]
		public void CloudSaveWithoutSignInSavesNothing()
		{
			GameHost host = Menu();
			Do(host, "click ClearDataItem", "wait 2", "click SaveCloud", "click CloudYES", "wait 1");
			// Without the LoginButton click, no slot file appears and the screen reports that no
			// one is signed in.
			Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, AndroidPersistence.CLOUD_SLOT_FILE)));
			Assert.Contains("Not signed in", host.Screen());
		}
	}
}
