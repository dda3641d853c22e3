/*
 * Collects sentences and returns one of them at random.
 */
using System.Collections.Generic;
using UnityEngine;

public class FinalBattleUserOptions
{
	public List<string> sentences;
	
	public void AddOption (string sentence)
	{
		if(sentences == null)
		{
			sentences = new List<string>();
		}

		sentences.Add(sentence);
	}

	public string GetRandomOptionText()
	{
		// Random.Range with int arguments excludes the upper bound, so every index is valid; if
		// AddOption was never called, the list is null and this line throws.
		string chosenText = sentences[Random.Range(0, sentences.Count)];
		return chosenText;
	}
}
