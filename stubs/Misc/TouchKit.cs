// Stand-in for TouchKit (touch gestures): no touches come here, so no recognizer ever fires.
using System;
using UnityEngine;

public class TKPanRecognizer
{
	public Vector2 startPoint;
	public Vector2 deltaTranslation;
	public event Action<TKPanRecognizer> gestureRecognizedEvent;
	public event Action<TKPanRecognizer> gestureCompleteEvent;
	public TKPanRecognizer(float minimumDistance) { }
}

public static class TouchKit
{
	public static void addGestureRecognizer(TKPanRecognizer recognizer) { }
	public static void removeGestureRecognizer(TKPanRecognizer recognizer) { }
}
