// The exit corner the interlude (and puzzle) scenes instantiate: the exit button, the countdown of a timed interlude,
// and the exit question.
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	public static partial class Prefabs
	{
		/// <summary>
		/// Builds the exit corner: a canvas whose WarningExit is wired to three buttons. The exit
		/// button opens the question (ShowExit), its yes button confirms (ConfirmExit) and its X
		/// button hides the question again (HideExit).
		/// </summary>
		static GameObject Prefabs_Exit_ExitCanvas()
		{
			GameObject root = Scenes.UI("ExitCanvas");
			root.AddComponent<Canvas>();
			WarningExit exit = root.AddComponent<WarningExit>();
			Button button = Scenes.UI("ExitButton", root.transform).AddComponent<Button>();
			Label(button.transform, "UI/[EXIT]");
			button.onClick.AddListener(exit.ShowExit);
			exit.timeIntervalText = Scenes.UI("TimeIntervalText", root.transform).AddComponent<Text>();
			exit.exitPanel = Scenes.UI("ExitPanel", root.transform);
			Label(exit.exitPanel.transform, "UI/[REALLY]");
			Button yes = Scenes.UI("ExitYes", exit.exitPanel.transform).AddComponent<Button>();
			Label(yes.transform, "UI/[EXIT]");
			yes.onClick.AddListener(exit.ConfirmExit);
			Button no = Scenes.UI("ExitNo", exit.exitPanel.transform).AddComponent<Button>();
			// The no button shows a plain "X" on its own object, not a localized Label child.
			no.gameObject.AddComponent<Text>().text = "X";
			no.onClick.AddListener(exit.HideExit);
			return root;
		}

		/// <summary>
		/// Adds a child named Text whose empty Text is filled from the I2 Localize term given.
		/// </summary>
		static void Label(Transform parent, string term)
		{
			GameObject label = Scenes.UI("Text", parent);
			label.AddComponent<Text>();
			label.AddComponent<I2.Loc.Localize>().Term = term;
		}
	}
}
