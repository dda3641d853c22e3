// Stand-in for I2 Localization (I2.Loc): the language manager. Terms per language come from one data file,
// Resources/I2Languages.json ({"languages":[{"name","code"}...], "terms":{"TERM":["text per language"...]}}). The current
// language is kept by name in the saved preferences (key "I2 Language") and comes back on the next start.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace I2.Loc
{
	public static class LocalizationManager
	{
		public const string DataFile = "I2Languages.json";
		const string LanguageKey = "I2 Language";
		static readonly List<LanguageSource> sources = new List<LanguageSource>();
		static bool loaded;
		static string currentCode;

		/// <summary>Raised after the current language changes (Localize components are updated first).</summary>
		public static event Action OnLocalizeEvent;

		static LocalizationManager()
		{
			Engine.OnReset += () => { sources.Clear(); loaded = false; currentCode = null; OnLocalizeEvent = null; };
		}

		public static List<LanguageSource> Sources { get { if (!loaded) UpdateSources(); return sources; } }

		/// <summary>(Re)reads the data file into one source.</summary>
		public static void UpdateSources()
		{
			loaded = true;
			sources.Clear();
			LanguageSource source = new LanguageSource();
			string path = Path.Combine(Engine.ResourcesFolder, DataFile);
			if (File.Exists(path))
			{
				using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
				{
					foreach (JsonElement l in doc.RootElement.GetProperty("languages").EnumerateArray())
						source.mLanguages.Add(new LanguageData { Name = l.GetProperty("name").GetString(), Code = l.GetProperty("code").GetString() });
					foreach (JsonProperty t in doc.RootElement.GetProperty("terms").EnumerateObject())
					{
						TermData data = source.AddTerm(t.Name, eTermType.Text, false);
						int i = 0;
						foreach (JsonElement text in t.Value.EnumerateArray())
							if (i < data.Languages.Length) data.Languages[i++] = text.GetString();
					}
				}
			}
			else
				Debug.LogError("Localization data not found: " + path);
			sources.Add(source);
		}

		static LanguageSource Main { get { return Sources.Count > 0 ? Sources[0] : null; } }

		public static string CurrentLanguageCode
		{
			get
			{
				if (currentCode == null && Main != null && Main.mLanguages.Count > 0)
				{
					int kept = Main.GetLanguageIndex(PlayerPrefs.GetString(LanguageKey));
					currentCode = Main.mLanguages[kept < 0 ? 0 : kept].Code;
				}
				return currentCode ?? string.Empty;
			}
			set { SetLanguage(Main == null ? -1 : Main.GetLanguageIndexFromCode(value)); }
		}

		public static string CurrentLanguage
		{
			get { int i = Main == null ? -1 : Main.GetLanguageIndexFromCode(CurrentLanguageCode); return i < 0 ? string.Empty : Main.mLanguages[i].Name; }
			set { SetLanguage(Main == null ? -1 : Main.GetLanguageIndex(value)); }
		}

		// A language the data file does not hold is ignored: the current one stays.
		static void SetLanguage(int index)
		{
			if (index < 0) return;
			string code = Main.mLanguages[index].Code;
			if (code == CurrentLanguageCode) return;
			currentCode = code;
			PlayerPrefs.SetString(LanguageKey, Main.mLanguages[index].Name);
			foreach (Localize l in Engine.FindObjects(typeof(Localize)))
				if (l.isActiveAndEnabled) l.OnLocalize();
			if (OnLocalizeEvent != null) OnLocalizeEvent();
		}

		/// <summary>The term's text in the current language; empty when the term or its text is missing.</summary>
		public static string GetTermTranslation(string term)
		{
			foreach (LanguageSource source in Sources)
			{
				TermData data = source.GetTermData(term);
				if (data == null) continue;
				int i = source.GetLanguageIndexFromCode(CurrentLanguageCode);
				return i >= 0 && data.Languages[i] != null ? data.Languages[i] : string.Empty;
			}
			return string.Empty;
		}
	}

	public static class ScriptLocalization
	{
		public static string Get(string term) { return LocalizationManager.GetTermTranslation(term); }
	}
}
