using System;
using UnityEngine;

/// <summary>
/// A frame-by-frame sprite animator: plays one of its animations (a list of sprites) on a
/// SpriteRenderer at a fixed frame time, looping, and reports every frame shown through
/// frameChanged. GetNextFrameTime/SetNextFrameTime (game time of the next frame) let two animators
/// step together.
/// </summary>
public class SimpleAnimator : MonoBehaviour
{
	[Serializable]
	public class SimpleAnimation
	{
		public string name;
		public Sprite[] frames;
	}

	public SpriteRenderer spriteRenderer;
	public SimpleAnimation[] animations;
	public float frameTime = 0.1f;
	public int currentIndex;
	public int currentFrame;

	public event Action<int> frameChanged;

	float nextFrameTime;

	void Awake()
	{
		PlayByIndex(currentIndex);
	}

	void Update()
	{
		while (Time.time >= nextFrameTime)
		{
			nextFrameTime += frameTime;
			ShowFrame((currentFrame + 1) % animations[currentIndex].frames.Length);
		}
	}

	/// <summary>
	/// Starts animation index from its first frame.
	/// </summary>
	public void PlayByIndex(int index)
	{
		currentIndex = index;
		nextFrameTime = Time.time + frameTime;
		ShowFrame(0);
	}

	public float GetNextFrameTime()
	{
		return nextFrameTime;
	}

	public void SetNextFrameTime(float time)
	{
		nextFrameTime = time;
	}

	void ShowFrame(int frame)
	{
		currentFrame = frame;
		spriteRenderer.sprite = animations[currentIndex].frames[frame];
		if (frameChanged != null)
			frameChanged(frame);
	}
}
