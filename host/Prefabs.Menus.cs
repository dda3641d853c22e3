// The prefabs of the menus and the story's interludes loaded by path: the intro clip, the cutscene clip (with its
// title overlays), the kill scene's environment with the death's clip, the garbage death's prop (the house played
// alone), the death canvas (also the interlude's deathCanvasPrefab) and the inactivity warning. Clips are frame
// counters named after what they stand for.
using GAF.Core;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	public static partial class Prefabs
	{
		static GameObject Prefabs_Intro_intro_animation_en() { return Clip<GAFBakedMovieClip>("intro_animation_en", 180); }

		static GameObject Prefabs_CutScenes_CS_1_1() { return Clip<GAFMovieClip>("CS_1_1", 120); }
		static GameObject Prefabs_CutScenes_CS_1_1_titles_en() { return Titles("CS_1_1_titles_en"); }
		static GameObject Prefabs_CutScenes_CS_1_1_titles_es() { return Titles("CS_1_1_titles_es"); }

		static GameObject Prefabs_DeathScenes_Environment_KillRoom() { return Clip<GAFMovieClip>("KillRoom", 90); }
		static GameObject Prefabs_DeathScenes_Garbage_GarbageDeath() { return Titles("GarbageDeath"); }

		/// <summary>A clip that waits to be played (the scene plays it once it has faded in).</summary>
		static GameObject Clip<T>(string name, int frames) where T : GAFInternal.Core.GAFBaseClip
		{
			GameObject go = new GameObject(name);
			go.AddComponent<SpriteRenderer>().sprite = new Sprite(name);
			T clip = go.AddComponent<T>();
			clip.framesCount = frames;
			clip.autoPlay = false;
			return go;
		}

		static GameObject Titles(string name)
		{
			GameObject go = new GameObject(name);
			go.AddComponent<SpriteRenderer>().sprite = new Sprite(name);
			return go;
		}

		static GameObject Prefabs_DeathScenes_DeathCanvas() { return DeathCanvas(); }

		/// <summary>
		/// The death menu (hidden until the death has played): restart the chapter, choose a finished chapter, restart
		/// the game, exit (asked again); and the chapter selection, a list of the finished chapters and the current one.
		/// </summary>
		internal static GameObject DeathCanvas()
		{
			GameObject root = Scenes.UI("DeathCanvas");
			root.AddComponent<Canvas>();
			DeathScript death = root.AddComponent<DeathScript>();
			GameObject buttons = Scenes.UI("KillButtons", root.transform);
			death.killButtonsGroup = buttons.AddComponent<CanvasGroup>();
			DeathMenuController menu = buttons.AddComponent<DeathMenuController>();

			RestartButton restart = DeathButton<RestartButton>("ContinueButton", "Restart chapter", buttons.transform);
			restart.GetComponent<Button>().onClick.AddListener(restart.DoClick);
			ChangeChapterButton change = DeathButton<ChangeChapterButton>("ChangeChapterButton", "UI/[CHAPTER]", buttons.transform);
			change.GetComponent<Button>().onClick.AddListener(change.DoChange);
			ItemDeathButton restartGame = DeathItem("RestartGameButton", DeathMenuItemID.RESTART, "UI/[RESET_GAME_PROGRESS]", buttons.transform);
			ItemDeathButton exit = DeathItem("ExitButton", DeathMenuItemID.EXIT, "UI/[EXIT]", buttons.transform);
			ItemDeathButton yes = DeathItem("ExitYesButton", DeathMenuItemID.EXIT_YES, "Yes", exit.transform);
			ItemDeathButton no = DeathItem("ExitNoButton", DeathMenuItemID.EXIT_NO, "No", exit.transform);
			menu.exitChilds = exit.gameObject.AddComponent<DeathMenuChilds>();
			menu.exitChilds.childs = new[] { yes.gameObject, no.gameObject };

			// the pad's column: the searches start below a button's top (and right of an item's left edge)
			Component[] column = { restart, change, restartGame, exit, yes, no };
			for (int i = 0; i < column.Length; i++)
			{
				bool item = column[i] is ItemDeathButton;
				column[i].transform.localPosition = new Vector3(i < 4 && item ? -100 : 0, i < 4 ? 100 - 50 * i : -50 * (i - 3), 0);
				Scenes.PadBox(column[i], 200, 40, new Vector2(item ? 0 : 0.5f, 1));
			}
			Scenes.PadSearch(buttons);
			DeathMenuInputHandler pad = buttons.AddComponent<DeathMenuInputHandler>();
			pad.initialFocusButton = restart.gameObject;
			pad.deathMenuChilds = menu.exitChilds;
			pad.itemButtonCancel = no;

			ChapterSelectorFader fader = Scenes.Add<ChapterSelectorFader>("ChapterSelector", root.transform);
			fader.blackImage.color = Color.clear;
			fader.newChapterSelector.SetActive(false);
			GameObject list = Scenes.UI("ChapterList", fader.newChapterSelector.transform);
			list.AddComponent<CanvasGroup>();
			LoopVerticalScrollRect scroll = list.AddComponent<LoopVerticalScrollRect>();
			scroll.content = Scenes.UI("Chapters", list.transform).GetComponent<RectTransform>();
			((RectTransform)list.transform).sizeDelta = new Vector2(200, 400);
			scroll.cellPrefab = Engine.BuildPrefab(() =>
			{
				ChapterIndexCallback cell = Scenes.Add<ChapterIndexCallback>("ChapterCell");
				((RectTransform)cell.transform).sizeDelta = new Vector2(200, 40);
				Button button = cell.gameObject.AddComponent<Button>();
				button.onClick.AddListener(cell.ChapterButtonPressed);
				return cell.gameObject;
			});
			fader.chapterSelectorScrollRect = scroll;
			death.chapterSelectorFader = fader;
			return root;
		}

		static T DeathButton<T>(string name, string label, Transform parent) where T : Component
		{
			GameObject go = Scenes.UI(name, parent);
			go.AddComponent<Image>();
			go.AddComponent<Button>();
			((RectTransform)go.transform).sizeDelta = new Vector2(200, 40);
			Text text = Scenes.UI("Text", go.transform).AddComponent<Text>();
			if (label.Contains("/[")) text.gameObject.AddComponent<I2.Loc.Localize>().Term = label; else text.text = label;
			text.color = Color.white;
			T button = go.AddComponent<T>();
			Scenes.Set(button, "buttonText", text);
			return button;
		}

		static ItemDeathButton DeathItem(string name, DeathMenuItemID id, string label, Transform parent)
		{
			ItemDeathButton item = DeathButton<ItemDeathButton>(name, label, parent);
			item.itemID = id;
			item.GetComponent<Button>().onClick.AddListener(item.DoClick);
			return item;
		}

		/// <summary>The warning of a long inactivity, with its countdown, faded out until it counts.</summary>
		static GameObject Prefabs_Inactivity_CanvasInactivity()
		{
			GameObject root = Scenes.UI("CanvasInactivity");
			root.AddComponent<Canvas>();
			GameObject warning = Scenes.UI("InactivityWarning", root.transform);
			warning.AddComponent<Image>().sprite = new Sprite("InactivityBackground");
			warning.AddComponent<CanvasGroup>().alpha = 0;
			warning.AddComponent<InactivityController>().remainingSecondsText = Scenes.UI("RemainingSeconds", warning.transform).AddComponent<Text>();
			return root;
		}
	}
}
