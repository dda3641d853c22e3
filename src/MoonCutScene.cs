/*
 * Shows the sprite for the moon phase of the device's local date, showing none at full moon, and
 * declares an empty full-moon event type and the serializable set of eight phase sprites.
 */
using UnityEngine;
using System;


public class FullMoonShownEvent : GameStandardEvent
{
}

[Serializable]
public class Moons{
	public Sprite newMoon;
	public Sprite waxingCrescent;
	public Sprite quarterMoon;
	public Sprite waxingGibbous;
	public Sprite fullMoon;
	
	public Sprite waningGibbous;
	public Sprite lastQuarter;
	public Sprite waningCrescent;

}

public class MoonCutScene : MonoBehaviour {

	public Moons moons;

	private SpriteRenderer moonSprite;

	// Use this for initialization
	void Start () {
		moonSprite = gameObject.GetComponent<SpriteRenderer>();
		DateTime time = DateTime.Now;
		int day = time.Day;           
		int month = time.Month;
		int year = time.Year;
		// GetMoonPhase returns 0 to 7, where 0 is new moon and 4 is full moon.
		int moonPhase = MoonPhase.GetMoonPhase(year, month, day);
		moonSprite.sprite = GetMoonSprite(moonPhase);
	}

	public Sprite GetMoonSprite(int moonPhase){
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
			// Phase 4 clears the sprite so the renderer draws nothing; any value outside 0 to 7
			// keeps the new-moon default.
			moon = null;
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

}
