using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The day the player first met the character, empty before the game starts.
/// </summary>
public class ShowStartDate : MonoBehaviour
{
	public Text dateText;

	void Start()
	{
		DoUpdateStartDateText();
	}

	public void DoUpdateStartDateText()
	{
		string startDate = PlayerPrefsUtils.RetrieveGameStartDate();
		dateText.text = startDate == "Unset" ? "--/--/----" : DateTime.FromBinary(Convert.ToInt64(startDate)).ToString("dd/MM/yyyy");
	}
}
