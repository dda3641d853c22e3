/*
 * Shows an HH:MM:SS timer built from digit sprites, switching between a stay time and an away
 * time. Stay time comes from TimeController on enable and from UpdateStayedTimeEvent while stay
 * mode is shown. Away time is read once on enable from the stored total and kept in fields until
 * ChangeTo selects it. ChangeTo also swaps the background sprite and the digit and dot colours,
 * while a coroutine started on enable blinks the separator dots every half second.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;
using System;

public class PixelArtTimerController: MonoBehaviour
{

	public GameObject hoursDecimal;
	public GameObject hoursNumeral;
	public GameObject minutesDecimal;
	public GameObject minutesNumeral;
	public GameObject secondsDecimal;
	public GameObject secondsNumeral;

	public GameObject dots_1;
	public GameObject dots_2;

	public Sprite stayTimeBackground;
	public Sprite awayTimeBackground;

	public Sprite[] numbersSprites;

	int counter;
	/// <summary>
	/// Away time split into parts by DoUpdateAwayTimeText; the fields stay zero until internet time
	/// has been available on an enable.
	/// </summary>
	int hoursAway;
	int minutesAway;
	int secondsAway;

	TimerToggleButton.TimerType currentType;

	readonly string redColor = "#EC0000";
	readonly string whiteColor = "#FFFFFF";

	private int maxTimeAllowed = 360000; //99:59:59 wich is 99 hours 59 minutes and 59 seconds in total seconds

	void Start()
	{
		counter = 0;
	}

	void OnEnable()
	{
		// Away time is recomputed only when internet time is available; otherwise the previous
		// values are kept.
		if (TimeController.instance.internetTimeAvailable)
		{
			DoUpdateAwayTimeText(PlayerPrefsUtils.RetrieveTotalTimeAway());
		}

		EventManager.Instance.AddListener<UpdateStayedTimeEvent>(OnUpdateStayedTimeEvent);
		DoUpdateTimeText(TimeController.instance.stayedHours, TimeController.instance.stayedMinutes, TimeController.instance.stayedSeconds);
		// Every enable starts in stay mode, matching the stay time just drawn.
		currentType = TimerToggleButton.TimerType.STAY;
		StartCoroutine("DisplayDots");
	}

	void OnDisable()
	{
		if (EventManager.Instance != null)
		{
			EventManager.Instance.RemoveListener<UpdateStayedTimeEvent>(OnUpdateStayedTimeEvent);
		}
	}

	void OnUpdateStayedTimeEvent(UpdateStayedTimeEvent e)
	{
		if (currentType == TimerToggleButton.TimerType.STAY)
		{
			// Events that arrive while away time is shown are ignored; switching back redraws from
			// TimeController.
			DoUpdateTimeText(e.hours, e.minutes, e.seconds);
		}
	}

	public void ChangeTo(TimerToggleButton.TimerType type)
	{
		currentType = type;
		dots_1.SetActive (false);
		dots_2.SetActive (false);

		switch (type)
		{
			case TimerToggleButton.TimerType.AWAY:
				this.gameObject.GetComponent<Image>().sprite = awayTimeBackground;
				UpdateTextColor(redColor);
				DoUpdateTimeText(hoursAway, minutesAway, secondsAway);

				// In away mode, each dot shows only when its hour or minute part is non-zero.
				if (hoursAway > 0) 
				{
					dots_1.SetActive (true);
				}

				if (minutesAway > 0) 
				{
					dots_2.SetActive (true);
				}
				dots_1.GetComponent<Image>().color = HexUtility.hexToColor(redColor);
				dots_2.GetComponent<Image>().color = HexUtility.hexToColor(redColor);
				break;
			case TimerToggleButton.TimerType.STAY:
				this.gameObject.GetComponent<Image>().sprite = stayTimeBackground;
				UpdateTextColor(whiteColor);
				DoUpdateTimeText(TimeController.instance.stayedHours, TimeController.instance.stayedMinutes, TimeController.instance.stayedSeconds);
				dots_1.GetComponent<Image>().color = HexUtility.hexToColor(whiteColor);
				dots_2.GetComponent<Image>().color = HexUtility.hexToColor(whiteColor);
				break;
		}
	}

	IEnumerator DisplayDots()
	{
		while (true)
		{
			// In stay mode the dots are off for half a second, then on for half a second; in other
			// modes the loop turns them off every half second.
			dots_1.SetActive (false);
			dots_2.SetActive (false);

			yield return new WaitForSeconds (0.5f);

			if (currentType == TimerToggleButton.TimerType.STAY) 
			{
				dots_1.SetActive (true);
				dots_2.SetActive (true);
				yield return new WaitForSeconds (0.5f);	
			}
		}
	}

	private void DoUpdateAwayTimeText(int totalAwaySeconds)
	{		
		// Totals of 360000 seconds or more are clamped to the display maximum.
		if (totalAwaySeconds >= maxTimeAllowed)
		{
			hoursAway = 99;
			minutesAway = 59;
			secondsAway = 59;
		}
		else
		{
			// Example: 3725 seconds gives 1 hour with 125 seconds left, then 2 minutes and 5
			// seconds, shown as 01:02:05.
			hoursAway = totalAwaySeconds / 3600;
			totalAwaySeconds -= 3600 * hoursAway;

			minutesAway = totalAwaySeconds / 60;
			totalAwaySeconds -= 60 * minutesAway;
			secondsAway = totalAwaySeconds;
		}
	}

	void UpdateTextColor(string colorHex)
	{
		hoursDecimal.GetComponent<Image>().color = HexUtility.hexToColor(colorHex);
		hoursNumeral.GetComponent<Image>().color = HexUtility.hexToColor(colorHex);
		minutesDecimal.GetComponent<Image>().color = HexUtility.hexToColor(colorHex);
		minutesNumeral.GetComponent<Image>().color = HexUtility.hexToColor(colorHex);
		secondsDecimal.GetComponent<Image>().color = HexUtility.hexToColor(colorHex);
		secondsNumeral.GetComponent<Image>().color = HexUtility.hexToColor(colorHex);
	}

	private void DoUpdateTimeText(int hours, int minutes, int seconds)
	{
		hoursDecimal.SetActive (true);
		hoursNumeral.SetActive (true);
		minutesDecimal.SetActive (true);
		minutesNumeral.SetActive (true);
		secondsDecimal.SetActive (true);
		secondsNumeral.SetActive (true);

		// Values under 10 get a leading zero sprite; numbersSprites is indexed by digit and needs
		// entries 0 to 9.
		if (hours < 10)
		{
			hoursDecimal.GetComponent<Image>().sprite = numbersSprites[0];
			hoursNumeral.GetComponent<Image>().sprite = numbersSprites[hours];
		}
		else
		{
			// Two-digit values use their two characters as tens and units; values must stay within
			// 0 to 99, since only the first two digits of a larger number are used.
			char[] hoursChar = hours.ToString().ToCharArray();

			hoursDecimal.GetComponent<Image>().sprite = numbersSprites[Int32.Parse(hoursChar[0].ToString())];
			hoursNumeral.GetComponent<Image>().sprite = numbersSprites[Int32.Parse(hoursChar[1].ToString())];
		}

		if (minutes < 10)
		{
			minutesDecimal.GetComponent<Image>().sprite = numbersSprites[0];
			minutesNumeral.GetComponent<Image>().sprite = numbersSprites[minutes];
		}
		else
		{
			char[] minutesChar = minutes.ToString().ToCharArray();

			minutesDecimal.GetComponent<Image>().sprite = numbersSprites[Int32.Parse(minutesChar[0].ToString())];
			minutesNumeral.GetComponent<Image>().sprite = numbersSprites[Int32.Parse(minutesChar[1].ToString())];
		}

		if (seconds < 10)
		{
			secondsDecimal.GetComponent<Image>().sprite = numbersSprites[0];
			secondsNumeral.GetComponent<Image>().sprite = numbersSprites[seconds];
		}
		else
		{
			
			char[] secondsChar = seconds.ToString().ToCharArray();

			secondsDecimal.GetComponent<Image>().sprite = numbersSprites[Int32.Parse(secondsChar[0].ToString())];
			secondsNumeral.GetComponent<Image>().sprite = numbersSprites[Int32.Parse(secondsChar[1].ToString())];
		}

		counter++;
	}
}
