using UnityEngine;
using System;

public class MoonRequestedEvent : GameStandardEvent
{
}

public class MoonPhase : MonoBehaviour {

	public Moons moons;

	private SpriteRenderer moonSprite;
	private int moonPhase;

	// Use this for initialization
	void Start () {
		moonSprite = gameObject.GetComponent<SpriteRenderer>();
		DateTime time = DateTime.Now;
		int day = time.Day;           
		int month = time.Month;
		int year = time.Year;
		moonPhase = GetMoonPhase(year, month, day);
		moonSprite.sprite = GetMoonSprite(moonPhase);

		if(EventManager.Instance != null) {
			EventManager.Instance.AddListener<MoonRequestedEvent>(OnMoonRequestedEvent);
		}
	}

	void OnDestroy() {
		if(EventManager.Instance != null) {
			EventManager.Instance.RemoveListener<MoonRequestedEvent>(OnMoonRequestedEvent);
		}
	}

	/// <summary>
	/// Only on a full moon does it queue FullMoonShownEvent, 4 s after the request.
	/// </summary>
	void OnMoonRequestedEvent(MoonRequestedEvent e) {
		if (moonPhase == 4) {
			Invoke ("BroadcastFullMoon", 4f);
		}
	}

	void BroadcastFullMoon()
	{
		EventManager.Instance.QueueEvent (new FullMoonShownEvent ());
	}

	public Sprite GetMoonSprite(int moonPhase){
		// Values outside 0 to 7 fall back to the new moon sprite.
		Sprite moon = moons.newMoon;
		switch (moonPhase){
			case 0:
				moon = moons.newMoon;
				break;
			case 1:
				moon = moons.waxingCrescent;
				break;
			case 2:
				moon = moons.quarterMoon;
				break;
			case 3:
				moon = moons.waxingGibbous;
				break;
			case 4:
				moon = moons.fullMoon;
				break;
			case 5:
				moon = moons.waningGibbous;
				break;
			case 6:
				moon = moons.lastQuarter;
				break;
			case 7:
				moon = moons.waningCrescent;
				break;
		}
		return moon;
	}
	
	/// <summary>
	/// Returns 0 to 7, where 0 is new moon and 4 is full moon, from a day count divided into
	/// 29.53-day cycles.
	/// </summary>
	public static int GetMoonPhase (int y, int m, int d)
	{
		//Calculates the moon phase (0 - 7), accurate to 1 segment.
		//0 = > new moon.
		//4 => full moon.
		/*
		  Moon Phase Index
		*/
		/*  Phase      Minimum     Maximum
		  New              0          1
		  Waxing Crescent  1          2
		  Quarter          2          3
		  Waxing Gibbous   3          4
		  Full             4          5
		  Waning Gibbous   5          6
		  Last Quarter     6          7
		  Waning Crescent  7          8
		*/
		
		
		if (m < 3) {
			y--;
			m += 12;
		}

		++m;
		// The float multiply loses precision at large y but is truncated to a whole day anyway.
		int c = (int)(365.25f * y);
		int e = (int)(30.6 * m);
		double jd = ((double)c + (double)e + (double)d - 694039.09); //jd is total days elapsed
		jd /= 29.53; //divide by the moon cycle (negative is accepted)
		int b=(int)jd; //int(jd) -> b, take integer part of jd
		jd -= b; //subtract integer part to leave fractional part of original jd
		// A fraction of 0.95 gives 8.1, which is 8 after truncation and 0 after the mask below.
		b = (int)(jd * 8 + 0.5f); //scale fraction from 0-8 and round by adding 0.5
		b = b & 7; //0 and 8 are the same so turn 8 into 0

		return b;
	}
}
