// The gamepad's part of the scenes: the screens' input handlers with their references, and the boxes their focus
// search (LookForCollider2D) casts rays at. The buttons a handler walks sit on the UI layer, which its search looks at.
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		const int UILayer = 5;

		/// <summary>The focus search of a screen: rays start 20 px out from the focused button, on the UI layer.</summary>
		internal static LookForCollider2D PadSearch(GameObject go)
		{
			LookForCollider2D look = go.AddComponent<LookForCollider2D>();
			look.layersMask = 1 << UILayer;
			look.startRaycastOffcast = 20;
			return look;
		}

		static readonly Vector2 TopLeft = new Vector2(0, 1), Middle = new Vector2(0.5f, 0.5f);

		/// <summary>A box over the button's rect of that size and pivot, on the UI layer.</summary>
		internal static void PadBox(Component button, float width, float height, Vector2 pivot)
		{
			RectTransform rect = (RectTransform)button.transform;
			rect.sizeDelta = new Vector2(width, height);
			rect.pivot = pivot;
			BoxCollider2D box = button.gameObject.AddComponent<BoxCollider2D>();
			box.size = rect.sizeDelta;
			box.offset = new Vector2((0.5f - pivot.x) * width, (0.5f - pivot.y) * height);
			button.gameObject.layer = UILayer;
		}

		static T Named<T>(Transform root, string name) where T : Component
		{
			return root.GetComponentsInChildren<T>(true).First(c => c.name == name);
		}

		/// <summary>The main menu's pad: items, their panels' entries in a column right of the menu, and the warnings'
		/// answers; the languages this build doesn't ship and the debug panels it hides stand in one unseen item.</summary>
		static void MenuPad(Transform canvas)
		{
			foreach (ItemMobileButton item in canvas.GetComponentsInChildren<ItemMobileButton>(true)) PadBox(item, 60, 30, Middle);
			foreach (string name in new[] { "LanguagesPanel", "TextSpeedPanel", "StatsPanel", "ClearPanel", "CloudPanel", "LoadNodePanel", "LoadChapterPanel", "ExitPanel" })
			{
				Transform panel = Named<Transform>(canvas, name);
				ItemContentMobile[] items = panel.GetComponentsInChildren<ItemContentMobile>(true).Where(i => i.transform.parent == panel).ToArray();
				int first = name == "CloudPanel" ? 3 : 0;
				for (int j = 0; j < items.Length; j++)
				{
					items[j].transform.localPosition = new Vector3(300, 50 - 40 * (j + first), 0);
					PadBox(items[j], 180, 30, TopLeft);
				}
			}
			BrightnessChangeButton[] brightness = canvas.GetComponentsInChildren<BrightnessChangeButton>(true);
			for (int j = 0; j < brightness.Length; j++)
			{
				brightness[j].transform.localPosition = new Vector3(300 + 100 * j, -90, 0);
				PadBox(brightness[j], 80, 30, TopLeft);
			}

			GameObject go = UI("MenuPadInput", canvas);
			PadSearch(go);
			StartMenuScreenInputHandler pad = go.AddComponent<StartMenuScreenInputHandler>();
			pad.continueButton = Named<ItemContinueMobileButton>(canvas, "ContinueButton");
			pad.continueButton.transform.localPosition = new Vector3(150, -40, 0);
			PadBox(pad.continueButton, 100, 30, Middle);
			pad.loginButton = Named<LoginMobileButton>(canvas, "LoginButton");
			pad.loginButton.transform.localPosition = new Vector3(150, -120, 0);
			PadBox(pad.loginButton, 100, 30, Middle);
			pad.backButton = Named<ItemBackMobile>(canvas, "BackButton");
			PadBox(pad.backButton, 60, 30, Middle);

			pad.languagesScreen = Named<CanvasGroup>(canvas, "LanguagesPanel");
			pad.statsScreen = Named<CanvasGroup>(canvas, "StatsPanel");
			pad.textSpeedScreen = Named<CanvasGroup>(canvas, "TextSpeedPanel");
			pad.clearScreen = Named<CanvasGroup>(canvas, "ClearPanel");
			pad.loadNodesScreen = Named<CanvasGroup>(canvas, "LoadNodePanel");
			pad.brightnessScreen = Named<CanvasGroup>(canvas, "BrightnessPanel");
			pad.warningChangeLanguageScreen = Named<CanvasGroup>(canvas, "WarningChangeLanguage");
			pad.warningChangeLanguage = pad.warningChangeLanguageScreen.GetComponent<WarningChangeLanguage>();
			pad.credits2Screen = Named<CanvasGroup>(canvas, "Credits");
			pad.languagesButton = Named<ItemMobileButton>(canvas, "LanguagesItem");
			pad.textSpeedButton = Named<ItemMobileButton>(canvas, "SettingsItem");
			pad.statsButton = Named<ItemMobileButton>(canvas, "StatsItem");
			pad.clearButton = Named<ItemMobileButton>(canvas, "ClearDataItem");
			pad.loadNodesButton = Named<ItemMobileButton>(canvas, "LoadNodeItem");
			pad.englishButton = Named<ItemContentMobile>(canvas, "English");
			pad.spanishButton = Named<ItemContentMobile>(canvas, "Spanish");
			pad.slowSpeedButton = Named<ItemContentMobile>(canvas, "SlowSpeed");
			pad.normalSpeedButton = Named<ItemContentMobile>(canvas, "NormalSpeed");
			pad.fastSpeedButton = Named<ItemContentMobile>(canvas, "FastSpeed");
			pad.clearYesButton = Named<ItemContentMobile>(canvas, "ClearYes");
			pad.clearNoButton = Named<ItemContentMobile>(canvas, "ClearNo");
			pad.puzzleLightButton = Named<ItemContentMobile>(canvas, "Puzzle01Item");
			pad.darkerButton = Named<BrightnessChangeButton>(canvas, "DarkerButton");
			pad.lighterButton = Named<BrightnessChangeButton>(canvas, "LighterButton");
			// the language items light their flag when chosen; the warning's answers are entries the pad focuses
			foreach (ItemContentMobile language in new[] { pad.englishButton, pad.spanishButton })
				Auto(language.gameObject.AddComponent<LanguageTextPlugin>()).text.gameObject.AddComponent<CanvasGroup>();
			string[] answers = { "LanguageYES", "LanguageNO" };
			for (int j = 0; j < 2; j++)
			{
				ItemContentMobile answer = Auto(Named<Transform>(canvas, answers[j]).gameObject.AddComponent<ItemContentMobile>());
				answer.transform.localPosition = new Vector3(300 + 100 * j, -200, 0);
				PadBox(answer, 80, 30, TopLeft);
				if (j == 0) pad.acceptWarningLanguageButton = answer; else pad.cancelWarningLanguageButton = answer;
			}
			GameObject unseen = UI("PadUnusedItem", go.transform);
			unseen.SetActive(false);
			ItemContentMobile unseenContent = unseen.AddComponent<ItemContentMobile>();
			ItemMobileButton unseenItem = unseen.AddComponent<ItemMobileButton>();
			foreach (FieldInfo f in typeof(StartMenuScreenInputHandler).GetFields())
				if (f.GetValue(pad) == null && f.FieldType != typeof(BoxCollider2D[]))
					f.SetValue(pad, f.FieldType == typeof(ItemContentMobile) ? unseenContent : (object)unseenItem);
		}
	}
}
