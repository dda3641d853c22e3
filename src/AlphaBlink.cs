/*
 * Defines two data-free event types; AlphaBlink, which drives a timed state machine and, once
 * DoWin is called, fades its sprites up to full opacity; and AlphaFade, which lerps one sprite's
 * alpha over time in a coroutine. AlphaBlink records each sprite's starting alpha in Awake.
 * hideElements restores those alphas and showElements forces full opacity, both tinted with
 * RGBcolor. The win fade runs hideElements first and then tweens every sprite to opaque.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BypassPuzzleEvent : GameStandardEvent
{
    public BypassPuzzleEvent()
    {
    }
}

public class PuzzleStartInteractionEvent : GameStandardEvent
{
    public PuzzleStartInteractionEvent()
    {
    }
}

public class AlphaBlink : MonoBehaviour
{
	enum BlinkState {TO_SHOW = 0, TO_HIDE = 1, SHOW_WAIT = 2, HIDE_WAIT = 3, WIN = 4}
 
	private BlinkState currentBlinkState = BlinkState.TO_HIDE;
	public float min_timing = 0.05f, max_timing = 0.35f;
	public SpriteRenderer[] to_blink;
	[Range(0,1)]
	public float max_alpha = 1.0f;
	[Range(0,1)]
	public float[] penalties;
	private float[] base_alphas;
	
	[Range(0,1)]
	public float min_alpha = 0.0f;
 
	private float currentTime, maxTime;
 
	public Vector3 RGBcolor = new Vector3(1.0f,1.0f,1.0f);

    private bool soundTriggered;
    private int soundWaitCounter;
    private int soundWaitMax = 10;

	public float winFadeTime;

	private int totalElements;

	private bool winAnimated;

	void Awake()
	{
		// Starting alphas are captured once, so hideElements returns each sprite to its scene-set
		// alpha, not to min_alpha.
		base_alphas = new float[to_blink.Length];
		totalElements = to_blink.Length;
		for (int i = 0 ; i < to_blink.Length ; i++)
		{
			base_alphas[i] = to_blink[i].color.a;
		}
		// Overwriting here replaces any Inspector value, so the win fade always lasts one second.
		winFadeTime = 1.0f;
	}

	void Update()
	{
        switch (currentBlinkState)
        {
            // TO_ states only arm the timer and switch to their wait state; timing starts on the
            // next frame.
            case BlinkState.TO_SHOW:
                currentBlinkState = BlinkState.SHOW_WAIT;
                currentTime = 0.0f;
                maxTime = 0.1f; 
                break;
             case BlinkState.SHOW_WAIT:
                currentTime += Time.deltaTime;
                if (currentTime >= maxTime)
                	currentBlinkState = BlinkState.TO_HIDE;
                break;
                 
            case BlinkState.TO_HIDE:
                currentBlinkState = BlinkState.HIDE_WAIT;
                currentTime = 0.0f;
                // Float Random.Range includes both bounds, so the default hide wait lies between
                // 0.05 and 0.35 seconds.
                maxTime = Random.Range(min_timing, max_timing); 
                break;
            case BlinkState.HIDE_WAIT:
                currentTime += Time.deltaTime;
                if (currentTime >= maxTime)
                {
                }
                break;
			case BlinkState.WIN:
				// WIN is never left, so without this flag the fade would restart every frame.
				if (!winAnimated)
				{
					winAnimated = true;
					showElementsAnimate();
				}
				break;
        }

        // Counts frames, not seconds: with soundWaitMax 10 the flag clears on the tenth Update
        // after being set.
        if (soundTriggered)
        {
            soundWaitCounter++;
            if (soundWaitCounter >= soundWaitMax)
            {
                soundWaitCounter = 0;
                soundTriggered = false;
            }
        }
        
    }
	public void DoWin(){
		currentBlinkState = BlinkState.WIN;
	}
	
	public void showElements(){
		for (int i = 0 ; i < totalElements ; i++) {
			to_blink[i].color = new Color(RGBcolor.x,RGBcolor.y,RGBcolor.z ,1.0f);
		}
	}
	public void hideElements(){
		for (int i = 0 ; i < totalElements ; i++) {
			to_blink[i].color = new Color(RGBcolor.x,RGBcolor.y,RGBcolor.z ,base_alphas[i]);
		}
	}
	private void showElementsAnimate(){
		// Resetting first makes every fade start from the recorded alpha with the RGBcolor tint;
		// DOFade changes only alpha.
		hideElements();
		for (int i = 0 ; i < totalElements ; i++) {
			to_blink[i].DOFade(1.0f, winFadeTime);
		}
	}
}

public class AlphaFade : MonoBehaviour
{

    public AlphaFade()
    {
    }

    public void FadeTo(float aValue, float aTime, SpriteRenderer sprite_renderer)
    {
        StartCoroutine(Fade(aValue, aTime,sprite_renderer));
    }

    IEnumerator Fade(float aValue, float aTime, SpriteRenderer sprite_renderer)
    {
        float alpha = sprite_renderer.color.a;
        // t grows by the fraction of aTime elapsed each frame; with aTime 0.5 at 60 fps the loop
        // runs about 30 frames.
        for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / aTime)
        {
            // RGB is forced to white, discarding any tint.
            Color newColor = new Color(1, 1, 1, Mathf.Lerp(alpha, aValue, t));
            sprite_renderer.color = newColor;
            yield return null;
        }
    }
}
