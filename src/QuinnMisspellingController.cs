/*
 * Holds per-chapter misspelling percentages and a flag that gates misspelling. After
 * AddMisspelledWord clears the flag, AddSpanSentence counts sentences and sets the flag again on
 * every fifth call, resetting the count.
 */
using UnityEngine;

[System.Serializable]
public class PercentMisspellingPerChapter
{
	public float chapter1;
	public float chapter2;
	public float chapter3;
	public float chapter4;
	public float chapter5;
	public float chapter6;
	public float chapter7;
	public float chapter8;
	public float chapter9;
	public float chapter10;
	public float chapter11;
	public float chapter12;
	public float chapter13;
	public float chapter14;
	public float chapter15;
	public float chapter16;
	public float chapter17;
	public float chapter18;
	public float chapter19;
	public float chapter20;
	public float chapter21;
	public float chapter22;
	public float chapter23;
	public float chapter24;

	/// <summary>
	/// Maps "Chapter1" to "Chapter24" to the matching field; Init fills it and must run before
	/// GetPercent.
	/// </summary>
	private System.Collections.Generic.Dictionary<string, float> array;

	public void Init()
	{
		this.array = new System.Collections.Generic.Dictionary<string, float>();
		this.array["Chapter1"]  = this.chapter1;
		this.array["Chapter2"]  = this.chapter2;
		this.array["Chapter3"]  = this.chapter3;
		this.array["Chapter4"]  = this.chapter4;
		this.array["Chapter5"]  = this.chapter5;
		this.array["Chapter6"]  = this.chapter6;
		this.array["Chapter7"]  = this.chapter7;
		this.array["Chapter8"]  = this.chapter8;
		this.array["Chapter9"]  = this.chapter9;
		this.array["Chapter10"] = this.chapter10;
		this.array["Chapter11"] = this.chapter11;
		this.array["Chapter12"] = this.chapter12;
		this.array["Chapter13"] = this.chapter13;
		this.array["Chapter14"] = this.chapter14;
		this.array["Chapter15"] = this.chapter15;
		this.array["Chapter16"] = this.chapter16;
		this.array["Chapter17"] = this.chapter17;
		this.array["Chapter18"] = this.chapter18;
		this.array["Chapter19"] = this.chapter19;
		this.array["Chapter20"] = this.chapter20;
		this.array["Chapter21"] = this.chapter21;
		this.array["Chapter22"] = this.chapter22;
		this.array["Chapter23"] = this.chapter23;
		this.array["Chapter24"] = this.chapter24;
	}

	public float GetPercent(string chapterName)
	{
		// Unknown chapter names, including names with different casing, return 0.
		if (!this.array.ContainsKey(chapterName)) {
			return 0f;
		}
		return this.array[chapterName];
	}
}

public class QuinnMisspellingController : MonoBehaviour {

	public PercentMisspellingPerChapter percentMisspellingPerChapter;
	public bool isMisspellingAllowed = true;
	int spanCounter; //the amount of sentences in a row that Quinn writes 
	int maxSpanCounter = 5;

	/// <summary>
	/// Builds the chapter lookup early, so GetPercent works once this object has woken.
	/// </summary>
	void Awake()
	{
		this.percentMisspellingPerChapter.Init();
	}

	public float GetPercent(string chapterName)
	{
		return this.percentMisspellingPerChapter.GetPercent(chapterName);
	}

	public void AddSpanSentence()
	{
		spanCounter += 1;
		// The count runs regardless of misspellings, and a misspelling does not reset it: if a
		// misspelling happens after three sentences, two more calls allow misspelling again.
		if (this.spanCounter >= this.maxSpanCounter) {
			this.spanCounter = 0;
			this.isMisspellingAllowed = true;
		}
	}


	public void AddMisspelledWord()
	{
		this.isMisspellingAllowed = false;
	}
}
