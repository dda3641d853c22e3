/*
 * Picks an animation name from an inspector-set list by weighted random choice. Entries marked
 * once-per-chapter can be chosen only once until a ChangeScriptEvent clears the record of used
 * names. One instance is kept in a static field, and a later copy destroys its own object.
 */
using UnityEngine;
using System.Collections.Generic;

public class OrganicWebcamAnimations : MonoBehaviour
{
	[System.Serializable]
	public class OrganicAnimaton
	{
		public int probability;
		public string name;
		public bool oncePerChapter;
	}
	public OrganicAnimaton[] organicAnimations;
	public static OrganicWebcamAnimations instance;

	List<string> oncePerCharacterAnimations;
	int totalProbability;
	int totalOrganicAnimation;
	int totalOncePerChapterAnimations;
	int maxIterations = 5;

	void Awake()
	{
		if(FindObjectsOfType(typeof(OrganicWebcamAnimations)).Length > 1 && instance != null)
		{
			Destroy(gameObject);
		}
		else
		{
			instance = this;
			Initialize();
		}
	}

	void Initialize()
	{
		EventManager.Instance.AddListener<ChangeScriptEvent>(OnChangeScript);

		SetAnimations();
	}

	public string ChooseAnimation()
	{
        //We will do this for a maximum of MAX_ITERATIONS
        //We will stop if we get a result different than "Empty"
		string w_animationName = string.Empty;

		// Up to five draws; the loop stops at the first draw that yields a usable name.
		for (int i = 0; w_animationName == string.Empty && i < maxIterations; i++)
		{
			int chooseNum = UnityEngine.Random.Range(0, totalProbability);
			int temp = 0;

			for (int j = 0; j < totalOrganicAnimation; j++)
			{
				int finalProb = organicAnimations[j].probability;
				int accumulatedProb = temp + finalProb;
				string currentAnimation = organicAnimations[j].name;

				// Ranges are inclusive at both ends. With weights 2 and 3 (total 5), a draw of 0
				// to 4 hits the first entry for 0 to 2 and the second for 2 to 4; at 2, a usable
				// later entry overwrites the earlier one.
				if (chooseNum >= temp && chooseNum <= accumulatedProb)
				{
					if (organicAnimations[j].oncePerChapter)
					{
						if (oncePerCharacterAnimations.IndexOf(currentAnimation) == -1)
						{
							w_animationName = currentAnimation;
							oncePerCharacterAnimations.Add(currentAnimation);
						}
					}
					else
					{
						w_animationName = currentAnimation;
					}
				}
				temp = temp + finalProb;
			}
		}

		// If all five draws fail, for example because every hit was an already-used
		// once-per-chapter entry, any entry is picked uniformly, ignoring weights and the once
		// rule.
		if (w_animationName == string.Empty)
		{
			int randomIndex = UnityEngine.Random.Range(0, totalOrganicAnimation);
			w_animationName = organicAnimations[randomIndex].name;
		}

		return w_animationName;
	}

	void OnChangeScript(ChangeScriptEvent e)
	{
		oncePerCharacterAnimations = new List<string>();	
	}

	void SetAnimations()
	{
		totalOrganicAnimation = organicAnimations.Length;
		totalProbability = 0;
		totalOncePerChapterAnimations = 0;

		for (int j = 0; j < totalOrganicAnimation; j++)
		{
			totalProbability = totalProbability + organicAnimations[j].probability;

			if (organicAnimations[j].oncePerChapter)
			{
				totalOncePerChapterAnimations++;
			}
		}

		// The used list exists only when some entry is once-per-chapter, which is also the only
		// case that reads it.
		if (totalOncePerChapterAnimations > 0)
		{
			oncePerCharacterAnimations = new List<string>();
		}
	}
}
