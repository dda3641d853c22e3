// Stand-in for I2 Localization (I2.Loc): a language source (its languages and terms), as the game reads and edits it.
using System;
using System.Collections.Generic;

namespace I2.Loc
{
	public enum eTermType
	{
		Text
	}

	public class LanguageData
	{
		public string Name;
		public string Code;
	}

	public class TermData
	{
		public string Term;
		public eTermType TermType;
		public string Description;
		/// <summary>One text per language of the source, in the order of LanguageSource.mLanguages.</summary>
		public string[] Languages;
	}

	public class LanguageSource
	{
		public List<LanguageData> mLanguages = new List<LanguageData>();
		public List<TermData> mTerms = new List<TermData>();
		readonly Dictionary<string, TermData> index = new Dictionary<string, TermData>();

		public int GetLanguageIndex(string name) { return mLanguages.FindIndex(l => l.Name == name); }
		public int GetLanguageIndexFromCode(string code) { return mLanguages.FindIndex(l => l.Code == code); }

		public TermData GetTermData(string term)
		{
			TermData data;
			return term != null && index.TryGetValue(term, out data) ? data : null;
		}

		/// <summary>The term's text in the current language; empty when the term is missing.</summary>
		public string GetTermTranslation(string term)
		{
			TermData data = GetTermData(term);
			int i = GetLanguageIndexFromCode(LocalizationManager.CurrentLanguageCode);
			return data != null && i >= 0 && data.Languages[i] != null ? data.Languages[i] : string.Empty;
		}

		/// <summary>Adds the term (or returns the one already there).</summary>
		public TermData AddTerm(string term, eTermType termType, bool saveSource)
		{
			TermData data = GetTermData(term);
			if (data != null) return data;
			data = new TermData { Term = term, TermType = termType, Languages = new string[mLanguages.Count] };
			mTerms.Add(data);
			index[term] = data;
			return data;
		}

		public void RemoveTerm(string term)
		{
			TermData data = GetTermData(term);
			if (data == null) return;
			mTerms.Remove(data);
			index.Remove(term);
		}

		/// <summary>The terms of a category (the part before the last '/'); all terms for a null or empty category.</summary>
		public List<string> GetTermsList(string category)
		{
			List<string> list = new List<string>();
			foreach (TermData data in mTerms)
			{
				int slash = data.Term.LastIndexOf('/');
				if (string.IsNullOrEmpty(category) || (slash >= 0 && data.Term.Substring(0, slash) == category)) list.Add(data.Term);
			}
			return list;
		}
	}
}
