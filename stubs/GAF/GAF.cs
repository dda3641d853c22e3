// Stand-in for the GAF movie clips (GAF.Core, GAFInternal.Core): draws nothing; a frame counter (1-based, 30 frames a
// second of simulated time) that plays, stops, jumps, and fires the triggers and dispatch events set on a frame as the
// clip reaches it. framesCount (default 30), autoPlay (movie clips: on; baked clips: off), loop and the dispatch event
// names per frame are set by the host's prefab builder.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GAFInternal.Core
{
	public class GAFBaseClip : MonoBehaviour
	{
		public float fps = 30;
		public int framesCount = 30;
		public bool autoPlay = true;
		public bool loop;
		/// <summary>The dispatch event names that the clip carries on a frame (sent to subscribeToDispatchEvent callbacks).</summary>
		public Dictionary<int, List<string>> frameEvents = new Dictionary<int, List<string>>();

		// not readonly: Instantiate gives the copy its own lists
		List<KeyValuePair<int, Action<GAFBaseClip>>> triggers = new List<KeyValuePair<int, Action<GAFBaseClip>>>();
		List<KeyValuePair<int, Action<List<string>, GAFBaseClip>>> dispatches = new List<KeyValuePair<int, Action<List<string>, GAFBaseClip>>>();
		int frame = 1, firedFrame;
		bool playing, started;
		float time;

		public int getFramesCount() { return framesCount; }
		public int getCurrentFrameNumber() { return frame; }
		public bool isPlaying() { return playing; }
		public void play() { playing = true; started = true; }
		public void stop() { playing = false; frame = 1; firedFrame = 0; time = 0; started = true; }
		public void gotoAndStop(int f) { playing = false; started = true; Jump(f); }
		public void gotoAndPlay(int f) { playing = true; started = true; Jump(f); }
		public void addTrigger(Action<GAFBaseClip> callback, int f) { triggers.Add(new KeyValuePair<int, Action<GAFBaseClip>>(f, callback)); }
		public void subscribeToDispatchEvent(Action<List<string>, GAFBaseClip> callback, int f) { dispatches.Add(new KeyValuePair<int, Action<List<string>, GAFBaseClip>>(f, callback)); }

		void Jump(int f) { frame = Mathf.Clamp(f, 1, framesCount); firedFrame = 0; time = 0; }

		void Start() { if (autoPlay && !started) play(); }

		void Update()
		{
			if (!playing) return;
			if (firedFrame != frame) Fire();
			time += Time.deltaTime;
			while (playing && time >= 1f / fps - 1e-5f)
			{
				time -= 1f / fps;
				if (frame < framesCount) frame++;
				else if (loop) frame = 1;
				else { playing = false; break; }
				Fire();
			}
		}

		void Fire()
		{
			firedFrame = frame;
			List<string> names;
			if (!frameEvents.TryGetValue(frame, out names)) names = new List<string>();
			foreach (var d in dispatches.ToArray()) if (d.Key == frame) d.Value(names, this);
			foreach (var t in triggers.ToArray()) if (t.Key == frame) t.Value(this);
		}
	}
}

namespace GAF.Core
{
	public class GAFMovieClip : GAFInternal.Core.GAFBaseClip { }
	/// <summary>Its only caller starts it with play(), so it waits for that.</summary>
	public class GAFBakedMovieClip : GAFInternal.Core.GAFBaseClip { public GAFBakedMovieClip() { autoPlay = false; } }
}
