// Stand-in for LeanTween: the alpha tween and cancel by id that the game calls, run by the DOTween stand-in's timing.
using System;
using UnityEngine;
using DG.Tweening;

public class LTDescr
{
	internal Tween tween;
	public int uniqueId;

	/// <summary>Back and forth for ever, one way per time given.</summary>
	public LTDescr setLoopPingPong() { tween.SetLoops(-1, LoopType.Yoyo); return this; }
	public LTDescr setOnComplete(Action onComplete) { tween.OnComplete(() => onComplete()); return this; }
}

public static class LeanTween
{
	static int nextId;

	static string Id(int uniqueId) { return "LeanTween " + uniqueId; }

	/// <summary>Fades the alpha of the object's SpriteRenderer to the value over time seconds (linear).</summary>
	public static LTDescr alpha(GameObject gameObject, float to, float time)
	{
		SpriteRenderer sprite = gameObject.GetComponent<SpriteRenderer>();
		LTDescr d = new LTDescr { uniqueId = ++nextId };
		d.tween = DOTween.ToAlpha(() => sprite.color, c => sprite.color = c, to, time).SetEase(Ease.Linear).SetId(Id(d.uniqueId));
		d.tween.target = gameObject;
		return d;
	}

	public static void cancel(int uniqueId) { if (uniqueId > 0) DOTween.Kill(Id(uniqueId)); }
}
