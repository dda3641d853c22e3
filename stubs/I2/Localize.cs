// Stand-in for I2 Localization (I2.Loc): the Localize component, which shows its term's translation in the Text
// of its GameObject when enabled and when the language changes.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace I2.Loc
{
	public class Localize : MonoBehaviour
	{
		public string Term;
		/// <summary>The translation being applied; the callbacks of LocalizeEvent may change it before it is shown.</summary>
		public static string MainTranslation;
		/// <summary>Called after MainTranslation is set and before it is shown (the scene wires e.g. LanguageChanged).</summary>
		public UnityEvent LocalizeEvent = new UnityEvent();

		void OnEnable()
		{
			OnLocalize();
		}

		public void SetTerm(string term)
		{
			Term = term;
			OnLocalize();
		}

		public void OnLocalize()
		{
			MainTranslation = string.IsNullOrEmpty(Term) ? null : LocalizationManager.GetTermTranslation(Term);
			LocalizeEvent.Invoke();
			Text text = GetComponent<Text>();
			if (MainTranslation != null && text != null) text.text = MainTranslation;
		}
	}
}
