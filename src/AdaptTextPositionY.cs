/*
 * Holds an inspector list of Y positions per language code. Awake copies the list into a
 * dictionary. Each OnEnable moves the RectTransform to the listed Y for the current language and
 * leaves unlisted languages where they are.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class LanguagePositionYText
{
	public string lang;
	public float positionY;
}

public class AdaptTextPositionY : MonoBehaviour {
	
	private RectTransform rectTransform;
	public LanguagePositionYText[] languagePositions;
	private Dictionary<string,float> positionsLangCorrector;
	void Awake () {
		rectTransform=this.gameObject.GetComponent<RectTransform>();
		positionsLangCorrector=new Dictionary<string, float>();
		for (int i = 0; i < languagePositions.Length; i++)
		{
			LanguagePositionYText item=languagePositions[i];
			// Assigning through the indexer means a repeated language code keeps its last entry
			// instead of throwing.
			positionsLangCorrector[item.lang]=item.positionY;
		}
	}

	void OnEnable() {
		// The null check skips the move when the dictionary has not been built.
		if(positionsLangCorrector!=null && positionsLangCorrector.ContainsKey(I2.Loc.LocalizationManager.CurrentLanguageCode)) {
			float newYPosition=positionsLangCorrector[I2.Loc.LocalizationManager.CurrentLanguageCode];
			rectTransform.anchoredPosition=new Vector2(rectTransform.anchoredPosition.x,newYPosition);	
		}
	}
}
