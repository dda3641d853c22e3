// The way from the start to the game and the story's interludes: the boot screen (scene 0) and splash view (1), the main
// menu (2), intro (3), loading (4), cutscene (7), sentence (8), kill (9), stats (10), chapter title (11), credits (28)
// and finale (29). Objects are named as the player clicks them.
using System;
using System.Linq;
using GAF.Core;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>The splash with its loading text: it starts the platform at boot and loads the menu in scene 1.</summary>
		static void BootScreen()
		{
			GameObject canvas = UI("SplashCanvas");
			canvas.AddComponent<Canvas>();
			UI("Logo", canvas.transform).AddComponent<Image>().sprite = new Sprite("Logo");
			Add<SplashLoadingController>("SplashLoadingController", canvas.transform).loadingText.gameObject.SetActive(false);
		}

		static void Scene1()
		{
			MainCamera();
			BootScreen();
		}

		/// <summary>The main menu: the house in the background, the menu items, their panels and warnings, credits.</summary>
		static void Scene2()
		{
			MainCamera();
			Make("StartMenuController").AddComponent<StartMenuController>();
			Make("iCloudCustomManager").AddComponent<iCloudCustomManager>();
			Make("AndroidBackButton").AddComponent<AndroidBackButton>();
			MenuSceneController background = Make("MenuSceneController").AddComponent<MenuSceneController>();
			background.houseController = House(out SimpleCameraEventsController cameraEvents, out GameObject firefly, out GameObject cat);

			GameObject canvas = UI("MenuCanvas");
			canvas.AddComponent<Canvas>();
			CanvasScaler scaler = canvas.AddComponent<CanvasScaler>();
			GameObject menu = UI("StartMenu", canvas.transform);
			StartMenuMobileController start = menu.AddComponent<StartMenuMobileController>();
			MobileContentController content = Auto(menu.AddComponent<MobileContentController>());
			content.textTitle.color = Color.clear;
			start.canvasScaler = scaler;
			start.backItemShowPosition = UI("BackShowPosition", menu.transform).GetComponent<RectTransform>();
			start.itemActivePosition = UI("ItemActivePosition", menu.transform).GetComponent<RectTransform>();
			start.itemActivePosition.localPosition = new Vector3(0, 100, 0);
			start.versionText = UI("Version", menu.transform).AddComponent<Text>();

			start.leftMenuGO = UI("LeftMenu", menu.transform);
			start.items = new[] {
				MenuItem("LanguagesItem", MobileID.LANGUAGES, "UI/[LANGUAGE]", start.leftMenuGO.transform),
				MenuItem("SettingsItem", MobileID.TEXT_SPEED, "UI/[SETTINGS]", start.leftMenuGO.transform),
				MenuItem("StatsItem", MobileID.STATS, "UI/[STATS]", start.leftMenuGO.transform),
				MenuItem("ClearDataItem", MobileID.CLEAR, "UI/[CLEAR_DATA]", start.leftMenuGO.transform) };
			// Each left-menu item steps 40 units down from y = 50: the four items land at y = 50,
			// 10, -30 and -70, all at x = 25.
			for (int i = 0; i < start.items.Length; i++) start.items[i].transform.localPosition = new Vector3(25, 50 - 40 * i, 0);
			// Hidden by the menu on phones (the back key leaves), as are the debug loaders of a release build.
			start.exitGameGO = MenuItem("ExitItem", MobileID.EXIT_GAME, "UI/[EXIT]", start.leftMenuGO.transform).gameObject;
			// A null term gives this item and the chapter loader no Label child, so they show only
			// their icon and glow sprites.
			start.loadNodesGO = MenuItem("LoadNodeItem", MobileID.LOAD_NODE, null, start.leftMenuGO.transform).gameObject;
			start.loadChapterGO = MenuItem("LoadChapterItem", MobileID.LOAD_CHAPTER, null, start.leftMenuGO.transform).gameObject;

			// The continue button gets a CanvasGroup of its own, and its item ID is YES, the same
			// ID the confirm entries of the panels use.
			start.continueButton = Add<ItemContinueMobileButton>("ContinueButton", menu.transform);
			start.continueButton.gameObject.AddComponent<CanvasGroup>();
			start.continueButton.itemID = StartMenuItemID.YES;
			Localized(start.continueButton.textField, "UI/[CONTINUE]");
			Triggers(start.continueButton.gameObject, start.continueButton.DoMouseRollOver, start.continueButton.DoMouseRollOut, start.continueButton.DoPress, start.continueButton.DoClick);

			start.backItem = Add<ItemBackMobile>("BackButton", menu.transform);
			start.backItem.itemID = MobileID.BACK;
			// The back button starts at x = -400 and its show position sits at x = -150 on the
			// same row (y = -150). It registers only press and click, so it has no roll-over
			// handlers.
			start.backItem.transform.localPosition = new Vector3(-400, -150, 0);
			start.backItemShowPosition.localPosition = new Vector3(-150, -150, 0);
			Triggers(start.backItem.gameObject, null, null, start.backItem.DoPress, start.backItem.DoClick);

			LoginMobileButton login = Add<LoginMobileButton>("LoginButton", menu.transform);
			login.itemID = MobileID.LOGIN;
			login.label.text = "Google Play";
			// The icon reacts on pointer down, apart from the button's own handlers.
			// PlatformsWrapper.instance is read inside the lambda, so it is looked up at the time
			// of the press and not while the scene is built.
			Triggers(login.iconImage.gameObject, null, null, () => PlatformsWrapper.instance.platform.DoRequestLogin(), null);
			Triggers(login.gameObject, login.DoMouseRollOver, login.DoMouseRollOut, login.DoPress, login.DoClick);

			GameObject clocks = UI("Clocks", menu.transform);
			start.clocksCanvasGroup = clocks.AddComponent<CanvasGroup>();
			Add<ShowStayedTimeText>("StayedTime", clocks.transform);
			Add<ShowTotalAwayTimeText>("AwayTime", clocks.transform);

			// The panels hang under a Content object on the canvas, not under StartMenu. The
			// warnings and the credits are given the canvas itself as their parent, so they sit
			// outside both.
			start.mobileContentGO = UI("Content", canvas.transform);
			Transform panels = start.mobileContentGO.transform;
			content.languagesMobileController = LanguagesPanel(panels, canvas.transform);
			content.textSpeedMobileController = TextSpeedPanel(panels);
			content.brightnessMenuController = BrightnessPanel(panels);
			content.statsMobileController = StatsPanel(panels, start);
			content.clearDataMobileController = ClearPanel(panels, canvas.transform, start.backItem);
			content.cloudMobileController = CloudPanel(panels, canvas.transform);
			content.exitGameMobileController = Panel<ExitGameMobileController>("ExitPanel", panels);
			// The exit panel holds a localized YES entry and a plain "X" for NO, and shares the
			// menu's back button.
			content.exitGameMobileController.items = new[] { ContentItem("ExitYes", StartMenuItemID.YES, "UI/[EXIT]", content.exitGameMobileController.transform), ContentItem("ExitNo", StartMenuItemID.NO, "X", content.exitGameMobileController.transform) };
			content.exitGameMobileController.itemBackMobile = start.backItem;
			content.loadChapterMobileController = LoadChapterPanel(panels);
			content.loadNodeMobileController = Panel<LoadNodeMobileController>("LoadNodePanel", panels);
			// Index 1 is the achievement entry, which gets an ItemMobileCompleteAchievement on top
			// of its ContentItem parts. Index 0 loads node E_3 of Chapter1.
			content.loadNodeMobileController.items = new[] { Loader("Puzzle01Item", "Chapter1", "E_3", 0, content.loadNodeMobileController.transform),
				ContentItem("AchievementItem", StartMenuItemID.YES, "See full moon", content.loadNodeMobileController.transform) };
			content.loadNodeMobileController.items[1].gameObject.AddComponent<ItemMobileCompleteAchievement>().achievementID = Achievement.AchievementID_See_Full_Moon;

			CreditsPanel(menu.transform, canvas.transform);
			MenuPad(canvas.transform);
		}

		/// <summary>An item of the left menu: an icon (with its glow) that opens its panel.</summary>
		static ItemMobileButton MenuItem(string name, MobileID id, string term, Transform parent)
		{
			ItemMobileButton item = Add<ItemMobileButton>(name, parent);
			item.itemID = id;
			// The icon and glow sprites are named from the item name: "SettingsItem" gives
			// "SettingsItemIcon" and "SettingsItemGlow".
			item.iconImage.sprite = new Sprite(name + "Icon");
			item.iconImageGLOW.sprite = new Sprite(name + "Glow");
			// The glow starts fully transparent, so only the icon shows at first.
			item.iconImageGLOW.color = Color.clear;
			if (term != null) Localized(UI("Label", item.transform).AddComponent<Text>(), term);
			Triggers(item.gameObject, item.DoMouseRollOver, item.DoMouseRollOut, item.DoPress, item.DoClick);
			return item;
		}

		/// <summary>A panel of the content area, faded out until its item opens it.</summary>
		static T Panel<T>(string name, Transform parent, params string[] except) where T : Component
		{
			// The extra names in except are passed on to Auto. BrightnessPanel uses them for the
			// slider field, which it then sets itself.
			T panel = Auto(UI(name, parent).AddComponent<T>(), except);
			// Alpha 0 hides the panel at the start, though it stays active in the hierarchy.
			panel.gameObject.AddComponent<CanvasGroup>().alpha = 0;
			return panel;
		}

		/// <summary>An entry of a panel's list, labelled with a term or a plain text.</summary>
		static ItemContentMobile ContentItem(string name, StartMenuItemID id, string label, Transform parent)
		{
			ItemContentMobile item = Add<ItemContentMobile>(name, parent);
			item.itemID = id;
			item.backgroundImageSelected.color = Color.clear;
			// The "/[" test decides between a localization term and plain text: "UI/[EXIT]" gets a
			// Localize component, while "X" or "English" is written as is. The label must not be
			// null, because Contains is called on it.
			if (label.Contains("/[")) Localized(item.text, label); else item.text.text = label;
			// Content entries react on click only, with no press handler, unlike the left-menu
			// items.
			Triggers(item.gameObject, item.DoRollOver, item.DoRollOut, null, item.DoClick);
			return item;
		}

		static TextSpeedMobileController TextSpeedPanel(Transform parent)
		{
			TextSpeedMobileController panel = Panel<TextSpeedMobileController>("TextSpeedPanel", parent);
			Localized(UI("Title", panel.transform).AddComponent<Text>(), "UI/[TEXT_SPEED]");
			panel.items = new[] { Speed("SlowSpeed", StartMenuItemID.TEXT_SPEED_SLOW, GameSettings.TextSpeed.SLOWEST, panel.transform),
				Speed("NormalSpeed", StartMenuItemID.TEXT_SPEED_NORMAL, GameSettings.TextSpeed.DEFAULT, panel.transform),
				Speed("FastSpeed", StartMenuItemID.TEXT_SPEED_FAST, GameSettings.TextSpeed.FAST, panel.transform) };
			// An empty array, not null: any loop over it has nothing to visit.
			panel.itemsToDeactivateIfiOS = new GameObject[0];
			panel.loadingGroup.alpha = 0;
			return panel;
		}

		static ItemContentMobile Speed(string name, StartMenuItemID id, GameSettings.TextSpeed speed, Transform parent)
		{
			// The visible label comes from the name: "SlowSpeed" becomes "SLOW" and "NormalSpeed"
			// becomes "NORMAL". These contain no "/[", so they are shown as plain text.
			ItemContentMobile item = ContentItem(name, id, name.Replace("Speed", "").ToUpper(), parent);
			item.hasIcon = true;
			item.icon.sprite = new Sprite("Selected");
			// The "Selected" icon starts transparent, so no speed shows as chosen until the panel
			// marks one.
			item.icon.color = Color.clear;
			item.gameObject.AddComponent<ItemMobileSpeed>().speed = speed;
			return item;
		}

		static BrightnessMenuController BrightnessPanel(Transform parent)
		{
			BrightnessMenuController panel = Panel<BrightnessMenuController>("BrightnessPanel", parent, "slider");
			Localized(UI("Title", panel.transform).AddComponent<Text>(), "UI/[BRIGHTNESS]");
			panel.brightnessSlider.name = "BrightnessSlider";
			// Both fields point at the same slider, so code that reads either one sees the same
			// value.
			panel.slider = panel.brightnessSlider;
			// The listener throws away the new value and only calls the panel's handler, which has
			// to read the slider itself.
			panel.brightnessSlider.onValueChanged.AddListener(v => panel.OnBrightnessSliderChange());
			panel.darkButton = BrightnessButton("DarkerButton", -1, panel);
			panel.lightButton = BrightnessButton("LighterButton", 1, panel);
			// The achievements entry is placed under the panel's socialComponent, not under the
			// panel itself.
			panel.achievementButton = ContentItem("AchievementsButton", StartMenuItemID.SHOW_ACHIEVEMENTS, "Achievements", panel.socialComponent.transform);
			return panel;
		}

		static GameObject BrightnessButton(string name, int direction, BrightnessMenuController panel)
		{
			// "brightnessSlider" is named in the exceptions given to Auto and then assigned by
			// hand, so each button works on the panel's own slider.
			BrightnessChangeButton button = Auto(UI(name, panel.transform).AddComponent<BrightnessChangeButton>(), "brightnessSlider");
			button.brightnessSlider = panel.brightnessSlider;
			button.brightnessMenuController = panel;
			button.direction = direction;
			// Only the sign of direction picks the label: -1 gives "-" and 1 gives "+". Zero would
			// also show "+".
			button.text.text = direction < 0 ? "-" : "+";
			Triggers(button.gameObject, button.DoRollOver, button.DoRollOut, null, button.DoChange);
			return button.gameObject;
		}

		/// <summary>Achievements and leaderboards, and the counts of the trophies found.</summary>
		static StatsMobileController StatsPanel(Transform parent, StartMenuMobileController start)
		{
			StatsMobileController panel = Panel<StatsMobileController>("StatsPanel", parent);
			panel.items = new[] { ContentItem("AchievementsItem", StartMenuItemID.GAME_CENTER_ACHIEVEMENTS, "Achievements", panel.transform),
				ContentItem("LeaderboardsItem", StartMenuItemID.GAME_CENTER_LEADERBOARDS, "Leaderboards", panel.transform),
				ContentItem("ReportTimeItem", StartMenuItemID.REPORT_LEADERBOARD, "Report", panel.transform) };
			// The three count texts are stored on the start menu controller, not on the stats
			// panel, although they sit inside the panel.
			start.roomsStatsText = StatsCount("Rooms", "UI/[ROOMS]", panel.transform);
			start.objectsStatsText = StatsCount("Objects", "UI/[OBJECTS]", panel.transform);
			start.endingsStatsText = StatsCount("Endings", "UI/[ENDINGS]", panel.transform);
			return panel;
		}

		static Text StatsCount(string name, string term, Transform parent)
		{
			GameObject row = UI(name, parent);
			Localized(UI("Label", row.transform).AddComponent<Text>(), term);
			// Each row holds a localized Label and an empty Count text, which is returned to be
			// filled in later.
			return UI("Count", row.transform).AddComponent<Text>();
		}

		/// <summary>The languages of the localization data, asked again before the change (which wipes the progress).</summary>
		static LanguagesMobileController LanguagesPanel(Transform parent, Transform canvas)
		{
			LanguagesMobileController panel = Panel<LanguagesMobileController>("LanguagesPanel", parent);
			panel.items = new[] { ContentItem("English", StartMenuItemID.ENGLISH, "English", panel.transform), ContentItem("Spanish", StartMenuItemID.SPANISH, "Español", panel.transform) };
			// Both language entries carry a transparent "Selected" icon, so neither shows as
			// chosen when the scene is built.
			foreach (ItemContentMobile item in panel.items) { item.hasIcon = true; item.icon.sprite = new Sprite("Selected"); item.icon.color = Color.clear; }
			panel.warningChangeLanguage = Warning<WarningChangeLanguage>("WarningChangeLanguage", canvas, "UI/[RESET_GAME_PROGRESS]");
			foreach (string id in new[] { "YES", "NO" })
			{
				// Each answer is a plain Button with an added ItemWarningChangeLanguage. It is
				// named "LanguageYES" or "LanguageNO" and keeps the ID string "YES" or "NO".
				ItemWarningChangeLanguage answer = WarningAnswer(panel.warningChangeLanguage.transform, "Language" + id, id).gameObject.AddComponent<ItemWarningChangeLanguage>();
				answer.ID = id;
				// GetComponent finds the Button that WarningAnswer put on this same object, and
				// its click runs the answer's OnClick. These answers use Button.onClick instead of
				// an EventTrigger.
				answer.GetComponent<Button>().onClick.AddListener(answer.OnClick);
			}
			return panel;
		}

		static ClearMobileController ClearPanel(Transform parent, Transform canvas, ItemBackMobile back)
		{
			ClearMobileController panel = Panel<ClearMobileController>("ClearPanel", parent);
			panel.items = new[] { ContentItem("ClearYes", StartMenuItemID.YES, "UI/[CLEAR_DATA]", panel.transform), ContentItem("ClearNo", StartMenuItemID.NO, "X", panel.transform) };
			panel.itemBackMobile = back;
			// The reset question is a second confirmation on top of the panel's own YES/NO
			// entries. Its text comes from the "UI/[REALLY]" term.
			panel.warningResertGame = Warning<WarningResetGame>("WarningResetGame", canvas, "UI/[REALLY]");
			foreach (string id in new[] { "YES", "NO" })
			{
				ItemWarningClearData answer = WarningAnswer(panel.warningResertGame.transform, "Reset" + id, id).gameObject.AddComponent<ItemWarningClearData>();
				answer.ID = id;
				answer.GetComponent<Button>().onClick.AddListener(answer.OnClick);
			}
			return panel;
		}

		/// <summary>Load and save through the platform's cloud slot, each asked first; the progress of the local and the
		/// cloud data.</summary>
		static CloudMobileController CloudPanel(Transform parent, Transform canvas)
		{
			// Unlike the other panels, this one is made with Add, not Panel, so here it gets no
			// CanvasGroup at alpha 0 and no Auto pass.
			CloudMobileController panel = Add<CloudMobileController>("CloudPanel", parent);
			panel.items = new[] { ContentItem("LoadCloud", StartMenuItemID.LOAD_CLOUD_GAME, "Load from cloud", panel.transform),
				ContentItem("SaveCloud", StartMenuItemID.SAVE_CLOUD_GAME, "Save to cloud", panel.transform),
				ContentItem("RemoveCloud", StartMenuItemID.REMOVE_CLOUD_DATA, "Remove cloud data", panel.transform) };
			// A null term skips the localized Question child; the cloud warning writes its own
			// load and save questions below.
			WarningCloud warning = Warning<WarningCloud>("WarningCloud", canvas, null);
			warning.loadQuestion.AddComponent<Text>().text = "Load the cloud progress over this one?";
			warning.saveQuestion.AddComponent<Text>().text = "Save this progress to the cloud?";
			// The success and error messages are moved into the loading group first. The group is
			// then moved under the canvas, and the messages go with it, out of the warning.
			warning.successMessage.transform.SetParent(warning.loadingGroup.transform, false);
			warning.errorMessage.transform.SetParent(warning.loadingGroup.transform, false);
			warning.successMessage.AddComponent<Text>().text = "Done";
			warning.errorMessage.AddComponent<Text>().text = "Not signed in";
			// The messages, and the cloud data viewer added below, end up outside the warning's
			// CanvasGroup.
			warning.loadingGroup.transform.SetParent(canvas, false);
			foreach (string id in new[] { "YES", "NO" })
			{
				ItemWarningCloud answer = WarningAnswer(warning.transform, "Cloud" + id, id).gameObject.AddComponent<ItemWarningCloud>();
				answer.ID = id;
				answer.GetComponent<Button>().onClick.AddListener(answer.OnClick);
			}
			panel.warningCloud = warning;
			panel.localProgessDataViewer = Add<ProgressDataViewer>("LocalProgress", warning.transform);
			// The cloud viewer sits in the loading group and is set to the iCLOUD data type. The
			// local viewer stays inside the warning.
			panel.iCloudProgessDataViewer = Add<ProgressDataViewer>("CloudProgress", warning.loadingGroup.transform);
			panel.iCloudProgessDataViewer.dataType = ProgressDataViewer.DATA_TYPE.iCLOUD;
			return panel;
		}

		/// <summary>The debug chapter loader (when the build shows it): a chapter to start from, and a time away to force.</summary>
		static LoadChapterMobileController LoadChapterPanel(Transform parent)
		{
			LoadChapterMobileController panel = Panel<LoadChapterMobileController>("LoadChapterPanel", parent);
			panel.items = new[] { Loader("Chapter1Item", "Chapter1", "E_0", 0, panel.transform), Loader("Chapter2Item", "Chapter2", "E_0", 1, panel.transform) };
			// The index from Select becomes item.id: NO_TIME_AWAY gets 0, TIME_AWAY_SHORT 1 and
			// TIME_AWAY_LONG 2. Each item is also named after its ID.
			panel.timeAwayItems = new[] { StartMenuItemID.NO_TIME_AWAY, StartMenuItemID.TIME_AWAY_SHORT, StartMenuItemID.TIME_AWAY_LONG }.Select((id, i) =>
			{
				ItemTimeAway item = Add<ItemTimeAway>(id.ToString(), panel.transform);
				item.id = i;
				item.itemID = id;
				item.loadChapterMobileController = panel;
				Triggers(item.gameObject, null, null, null, item.DoClick);
				// ToArray runs the lazy Select once, so the three items are made a single time.
				// Without it, each pass over the sequence would create new objects.
				return item;
			}).ToArray();
			// An empty array again, so the panel has no chapter trigger buttons to visit.
			panel.chaptersTriggerButtons = new ItemMobileLoadNode[0];
			return panel;
		}

		static ItemContentMobile Loader(string name, string chapter, string node, int chapterNum, Transform parent)
		{
			// The label joins the chapter and the node, as in "Chapter1 E_0". It contains no "/[",
			// so it is shown as plain text.
			ItemContentMobile item = ContentItem(name, StartMenuItemID.YES, chapter + " " + node, parent);
			ItemMobileLoadNode load = item.gameObject.AddComponent<ItemMobileLoadNode>();
			load.chapterID = chapter;
			load.nodeID = node;
			load.chapterNum = chapterNum;
			// Empty Yarn variable values: the loader brings no extra variables with the node.
			load.yarnVariables = new ScriptableYarnValues { variables = new YarnVariableValue[0] };
			return item;
		}

		/// <summary>A question over the menu (a faded canvas group), with its text.</summary>
		static T Warning<T>(string name, Transform canvas, string term) where T : Component
		{
			T warning = Add<T>(name, canvas);
			// The CanvasGroup is added at its default alpha, unlike Panel, which sets it to 0.
			warning.gameObject.AddComponent<CanvasGroup>();
			if (term != null) Localized(UI("Question", warning.transform).AddComponent<Text>(), term);
			return warning;
		}

		static Button WarningAnswer(Transform warning, string name, string id)
		{
			Button button = UI(name, warning).AddComponent<Button>();
			button.gameObject.AddComponent<Image>();
			// Only the exact string "YES" is labelled "Yes"; any other ID is labelled "No".
			button.gameObject.AddComponent<Text>().text = id == "YES" ? "Yes" : "No";
			return button;
		}

		/// <summary>The credits over the menu, opened by their button, two pages.</summary>
		static void CreditsPanel(Transform menu, Transform canvas)
		{
			Credits2Controller credits = Add<Credits2Controller>("Credits", canvas);
			credits.gameObject.AddComponent<CanvasGroup>();
			// The pages are named from their index plus one, CreditsPage1 and CreditsPage2.
			// ToArray makes each page only once.
			credits.pages = new[] { "Game by BRIGHTLOOP TEAM", "Thanks for playing" }.Select((t, i) =>
			{
				GameObject page = UI("CreditsPage" + (i + 1), credits.transform);
				page.AddComponent<Text>().text = t;
				return page;
			}).ToArray();
			MenuButton("CloseCreditsButton", "X", credits.transform, credits.OnCloseCredits);
			// The previous and next buttons pass 0 and 1 to OnChangeContent, and the controller
			// decides what each value does.
			MenuButton("PreviousCreditsButton", "<", credits.transform, () => credits.OnChangeContent(0));
			MenuButton("NextCreditsButton", ">", credits.transform, () => credits.OnChangeContent(1));
			// The button that opens the credits goes on the StartMenu object, while the credits
			// themselves sit on the canvas.
			MenuButton("CreditsButton", "Credits", menu, credits.DoShow);
		}

		static Button MenuButton(string name, string text, Transform parent, UnityEngine.Events.UnityAction onClick)
		{
			Button button = UI(name, parent).AddComponent<Button>();
			button.gameObject.AddComponent<Image>();
			// The same "/[" test as in ContentItem: "UI/[CONTINUE]" is localized and "X" or "<" is
			// plain text. The text must not be null.
			if (text.Contains("/[")) Localized(UI("Text", button.transform).AddComponent<Text>(), text);
			else UI("Text", button.transform).AddComponent<Text>().text = text;
			// With a null onClick the button is built with no listener at all.
			if (onClick != null) button.onClick.AddListener(onClick);
			return button;
		}

		static void Localized(Text text, string term)
		{
			// The I2 Localize component on the same object as the Text fills in the text from the
			// term.
			text.gameObject.AddComponent<I2.Loc.Localize>().Term = term;
		}

		/// <summary>The pointer events of a menu item as its EventTrigger calls them (null: none).</summary>
		static void Triggers(GameObject go, Action enter, Action exit, Action down, Action click)
		{
			// An EventTrigger already on the object is reused, so calling this again on the same
			// object adds entries to one component.
			EventTrigger trigger = go.GetComponent<EventTrigger>() ?? go.AddComponent<EventTrigger>();
			foreach (var (type, action) in new[] { (EventTriggerType.PointerEnter, enter), (EventTriggerType.PointerExit, exit), (EventTriggerType.PointerDown, down), (EventTriggerType.PointerClick, click) })
			{
				// A null action registers no entry, so that pointer event is ignored. For example,
				// the back button gets only PointerDown and PointerClick.
				if (action == null) continue;
				EventTrigger.Entry entry = new EventTrigger.Entry { eventID = type };
				// The event data is ignored. Each pass of the foreach has its own action variable,
				// so every entry calls its own handler and not the last one.
				entry.callback.AddListener(data => action());
				trigger.triggers.Add(entry);
			}
		}

		/// <summary>The intro: the clip of the player's language goes in the holder.</summary>
		static void Scene3()
		{
			MainCamera();
			Make("IntroController").AddComponent<IntroController>().holder = Make("Holder");
		}

		/// <summary>The loading screen is the persistent LoadingController's canvas; the scene holds the camera.</summary>
		static void Scene4()
		{
			MainCamera();
		}

		/// <summary>The cutscene: the holder the clip goes in, tagged Holder, with the halo around the picture.</summary>
		static void Scene7()
		{
			MainCamera();
			GameObject holder = Make("Holder");
			// Unity throws when a tag is set that is not defined in the project's tags, so
			// "Holder" has to exist there.
			holder.tag = "Holder";
			HaloController halo = holder.AddComponent<HaloController>();
			halo.halo = UI("Halo", holder.transform).AddComponent<Image>();
			halo.halo.sprite = new Sprite("Halo");
			// The halo image starts inactive, so the controller has to switch it on.
			halo.halo.gameObject.SetActive(false);
		}

		/// <summary>The sentence: the quotation and its author.</summary>
		static void Scene8()
		{
			MainCamera();
			GameObject canvas = UI("SentenceCanvas");
			canvas.AddComponent<Canvas>();
			PessoaController pessoa = Add<PessoaController>("PessoaController", canvas.transform);
			pessoa.fernandoPessoa.text = "Fernando Pessoa";
		}

		/// <summary>The kill scene: the holder the environment (with the death's clip) goes in, and the death canvas.</summary>
		static void Scene9()
		{
			MainCamera();
			// Here the holder is only tagged, with no HaloController, unlike the cutscene's
			// holder.
			Make("Holder").tag = "Holder";
			Prefabs.DeathCanvas();
		}

		/// <summary>The stats between chapters, left with the continue button or the pad's confirm.</summary>
		static void Scene10()
		{
			MainCamera();
			GameObject canvas = UI("StatsCanvas");
			canvas.AddComponent<Canvas>();
			StatsViewController stats = Add<StatsViewController>("StatsViewController", canvas.transform);
			// The input handler sits on the canvas and holds the same stats controller as the
			// continue button below.
			canvas.AddComponent<StatsScreenInputHandler>().statsViewController = stats;
			MenuButton("ContinueButton", "UI/[CONTINUE]", canvas.transform, stats.ContinueButtonPressed);
		}

		/// <summary>The chapter title, typed: the title, then the subtitle, each with its cursor.</summary>
		static void Scene11()
		{
			MainCamera();
			GameObject canvas = UI("ChapterCanvas");
			canvas.AddComponent<Canvas>();
			ChapterTitleController chapter = Make("ChapterTitleController", canvas.transform).AddComponent<ChapterTitleController>();
			ShowChapterTitle show = chapter.gameObject.AddComponent<ShowChapterTitle>();
			chapter.showChapterTitle = show;
			// TypedLine puts the Text and the SentenceWriter on one object, so GetComponent on the
			// writer returns the line's own Text.
			show.titleSentenceWriter = TypedLine("ChapterTitle", canvas.transform);
			show.chapterTitleText = show.titleSentenceWriter.GetComponent<Text>();
			show.subTitleSentenceWriter = TypedLine("ChapterSubTitle", canvas.transform);
			show.chapterSubTitleText = show.subTitleSentenceWriter.GetComponent<Text>();
		}

		static SentenceWriter TypedLine(string name, Transform parent)
		{
			GameObject go = UI(name, parent);
			Text text = go.AddComponent<Text>();
			SentenceWriter writer = go.AddComponent<SentenceWriter>();
			// The marker is added to the parent, not to the line, so it is a sibling of the text.
			// Its myText field still points at this line's Text.
			writer.positionMarker = Add<PositionMarker>(name + "Marker", parent);
			writer.positionMarker.myText = text;
			return writer;
		}

		/// <summary>The credits typed group by group: the title line and the name line, each with its cursor.</summary>
		static void Scene28()
		{
			MainCamera();
			GameObject canvas = UI("CreditsCanvas");
			canvas.AddComponent<Canvas>();
			CreditsController credits = UI("CreditsController", canvas.transform).AddComponent<CreditsController>();
			// The controller tells the lines apart by type: NAME is the group's title line.
			credits.titleSentence = CreditLine("CreditTitle", CREDIT_TYPE.NAME, canvas.transform, out credits.titleMarker);
			// The name line gets the TITLE type, the counterpart of the NAME given to the title
			// line above.
			credits.componentSentence = CreditLine("CreditName", CREDIT_TYPE.TITLE, canvas.transform, out credits.componentMarker);
		}

		static CreditSentence CreditLine(string name, CREDIT_TYPE type, Transform parent, out GameObject marker)
		{
			GameObject go = UI(name, parent);
			go.AddComponent<Text>();
			CreditSentence sentence = go.AddComponent<CreditSentence>();
			sentence.type = type;
			// The cursor image is also a sibling under the parent. The out parameter gives its
			// GameObject to the controller's marker field.
			sentence.markerImage = UI(name + "Marker", parent).AddComponent<Image>();
			sentence.markerImage.sprite = new Sprite("Cursor");
			marker = sentence.markerImage.gameObject;
			return sentence;
		}

		/// <summary>The finale's clip, played once the scene has faded in.</summary>
		static void Scene29()
		{
			MainCamera();
			FinaleController finale = Make("FinaleController").AddComponent<FinaleController>();
			finale.finaleClip = Make("FinaleClip", finale.transform).AddComponent<GAFBakedMovieClip>();
			// The baked clip is set to 150 frames here; nothing in this code loads its contents.
			finale.finaleClip.framesCount = 150;
		}
	}
}
