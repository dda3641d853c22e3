// Stand-in for DOTween (DG.Tweening): tweens, sequences and delayed calls that move values over the engine's simulated
// time (advanced after Update each frame, cleared on Engine.Reset). Written from the game's calls: only what it uses.
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	// Families of three (In, Out, InOut) after Linear; Flash falls back to Quad.
	public enum Ease
	{
		/// <summary>
		/// Unlike DOTween's Ease, this enum has no Unset, Quart, Expo or InOutFlash values, so its
		/// int values differ from the library's. Eval reads the family from this enum's own order:
		/// Sine, Quad, Cubic, Quint, Circ, Back, Elastic, Bounce.
		/// </summary>
		Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic, InQuint, OutQuint, InOutQuint,
		InCirc, OutCirc, InOutCirc, InBack, OutBack, InOutBack, InElastic, OutElastic, InOutElastic, InBounce, OutBounce, InOutBounce,
		Flash, InFlash, OutFlash
	}
	/// <summary>
	/// Incremental plays as Restart in this stub, because Goto only treats Yoyo specially; in
	/// DOTween each Incremental loop carries on from where the last loop ended.
	/// </summary>
	public enum LoopType { Restart, Yoyo, Incremental }
	public enum RotateMode { Fast, FastBeyond360 }
	public enum PathType { Linear, CatmullRom }
	public enum PathMode { Ignore, Full3D, TopDown2D, Sidescroller2D }

	public abstract class Tween
	{
		public object id, target;
		internal float delay, duration, elapsed;
		internal int loops = 1, completedLoops;
		internal LoopType loopType;
		internal Ease ease = Ease.OutQuad;
		internal bool autoKill = true, independent, playing = true, started, complete, active = true;
		internal TweenCallback onComplete, onStepComplete, onUpdate;
		internal Sequence parent;

		// Time reached within this much counts as reached, so frames that add up to a duration end it on time.
		const float Epsilon = 1e-4f;

		internal Tween() { TweenManager.Add(this); }

		/// <summary>Delay plus all loops; infinite for endless loops.</summary>
		internal float Span { get { return loops < 0 ? float.PositiveInfinity : delay + duration * loops; } }
		internal bool TargetGone { get { UnityEngine.Object o = target as UnityEngine.Object; return !ReferenceEquals(o, null) && o == null; } }

		internal virtual void Startup() { }
		/// <summary>Shows the tween at x (0..1) of one loop, played forwards.</summary>
		internal abstract void Apply(float x);
		/// <summary>Puts the values back where they were at the start, with no callbacks.</summary>
		internal virtual void Rewound() { if (started && !TargetGone) Apply(0); }

		/// <summary>Moves the tween to time t since it was created (delay included), firing the callbacks passed on the way.</summary>
		internal void Goto(float t)
		{
			elapsed = t;
			if (complete && t >= Span || !started && t < delay - Epsilon || TargetGone) return;
			if (!started) { started = true; Startup(); }
			float p = Math.Max(0, t - delay);
			int done = duration <= 0 ? (loops < 0 ? completedLoops + 1 : loops) : (int)Math.Min(Math.Floor((p + Epsilon) / duration), int.MaxValue - 1);
			if (loops >= 0 && done > loops) done = loops;
			bool end = loops >= 0 && done >= loops;
			int loop = end ? loops - 1 : done;
			float local = end || duration <= 0 ? 1 : Math.Max(0, p - done * duration) / duration;
			Apply(loopType == LoopType.Yoyo && loop % 2 == 1 ? 1 - local : local);
			if (onUpdate != null) onUpdate();
			if (done < completedLoops) completedLoops = done;
			if (!end) complete = false;
			while (completedLoops < done)
			{
				completedLoops++;
				if (onStepComplete != null) onStepComplete();
				if (!active) return;
			}
			if (end && !complete)
			{
				complete = true;
				if (onComplete != null) onComplete();
				if (autoKill && parent == null) DoKill(false);
			}
		}

		internal void DoComplete()
		{
			if (complete || !active) return;
			if (loops >= 0) { Goto(Span); return; }
			if (TargetGone) return;
			if (!started) { started = true; Startup(); }
			Apply(1);
			complete = true;
			if (onComplete != null) onComplete();
		}

		internal void DoKill(bool complete)
		{
			if (!active) return;
			if (complete) DoComplete();
			active = false;
		}

		internal void DoRestart(bool includeDelay)
		{
			if (!active) return;
			Rewind();
			elapsed = includeDelay ? 0 : delay;
			playing = true;
		}

		internal void Rewind()
		{
			elapsed = 0; completedLoops = 0; complete = false;
			Rewound();
		}

		internal static float Eval(Ease e, float x)
		{
			if (x <= 0 || x >= 1 || e == Ease.Linear) return x <= 0 ? 0 : x >= 1 ? 1 : x;
			int family = ((int)e - 1) / 3, kind = ((int)e - 1) % 3;
			if (kind == 0) return In(family, x);
			if (kind == 1) return 1 - In(family, 1 - x);
			return x < 0.5f ? In(family, 2 * x) / 2 : 1 - In(family, 2 - 2 * x) / 2;
		}

		static float In(int family, float x)
		{
			switch (family)
			{
				case 0: return 1 - (float)Math.Cos(x * Math.PI / 2);
				case 2: return x * x * x;
				case 3: return x * x * x * x * x;
				case 4: return 1 - (float)Math.Sqrt(1 - x * x);
				case 5: return x * x * (2.70158f * x - 1.70158f);
				case 6: return -(float)(Math.Pow(2, 10 * x - 10) * Math.Sin((10 * x - 10.75) * 2 * Math.PI / 3));
				case 7: return 1 - OutBounce(1 - x);
				default: return x * x;
			}
		}

		static float OutBounce(float x)
		{
			const float n = 7.5625f, d = 2.75f;
			if (x < 1 / d) return n * x * x;
			if (x < 2 / d) return n * (x -= 1.5f / d) * x + 0.75f;
			if (x < 2.5f / d) return n * (x -= 2.25f / d) * x + 0.9375f;
			return n * (x -= 2.625f / d) * x + 0.984375f;
		}
	}

	public class Tweener : Tween
	{
		internal Action startup;
		internal Action<float> apply;
		internal override void Startup() { if (startup != null) startup(); }
		internal override void Apply(float x) { if (apply != null) apply(Eval(ease, x)); }
	}

	public sealed class Sequence : Tween
	{
		readonly List<KeyValuePair<float, Tween>> items = new List<KeyValuePair<float, Tween>>();

		internal Sequence() { ease = Ease.Linear; }

		public Sequence Append(Tween t)
		{
			t.parent = this;
			items.Add(new KeyValuePair<float, Tween>(duration, t));
			duration += t.Span;
			return this;
		}

		internal override void Apply(float x)
		{
			float time = Eval(ease, x) * duration;
			foreach (KeyValuePair<float, Tween> it in items.ToArray())
				if (it.Value.active && time >= it.Key) it.Value.Goto(Math.Min(Math.Max(time - it.Key, 0), it.Value.Span));
		}

		internal override void Rewound() { for (int i = items.Count - 1; i >= 0; i--) items[i].Value.Rewind(); }
	}

	/// <summary>Runs the live tweens once a frame, after Update, by the frame's time (unscaled for SetUpdate(true)).</summary>
	static class TweenManager
	{
		static readonly List<Tween> tweens = new List<Tween>();

		static TweenManager()
		{
			Engine.AfterUpdate += Update;
			Engine.OnReset += tweens.Clear;
		}

		internal static void Add(Tween t) { tweens.Add(t); }

		internal static List<Tween> Find(object targetOrId)
		{
			return targetOrId == null ? new List<Tween>() : tweens.FindAll(t => t.active && t.parent == null
				&& (Equals(t.id, targetOrId) || ReferenceEquals(t.target, targetOrId) || ReferenceEquals(t, targetOrId)));
		}

		static void Update()
		{
			foreach (Tween t in tweens.ToArray())
			{
				if (!t.active || t.parent != null || !t.playing || t.complete) continue;
				if (t.TargetGone) { t.active = false; continue; }
				try { t.Goto(t.elapsed + (t.independent ? Time.unscaledDeltaTime : Time.deltaTime)); }
				catch (Exception e) { Engine.LogException(e); }
			}
			tweens.RemoveAll(t => !t.active || t.parent != null);
		}
	}

	public static class DOTween
	{
		public static Sequence Sequence() { return new Sequence(); }

		public static TweenerCore<Vector2, Vector2, VectorOptions> To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
		{
			return Tweens.Make<Vector2, VectorOptions>(null, getter, setter, endValue, duration, (a, b, x) => x == 1 ? b : Vector2.LerpUnclamped(a, b, x));
		}

		/// <summary>Tweens only the alpha of the colour; the other channels are read live.</summary>
		public static TweenerCore<Color, Color, ColorOptions> ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
		{
			return Tweens.Make<Color, ColorOptions>(null, getter, setter, new Color(0, 0, 0, endValue), duration,
				(a, b, x) => { Color c = getter(); c.a = Tweens.Lerp(a.a, b.a, x); return c; });
		}

		/// <summary>Kills the tweens with this id or target (or this tween itself); complete first runs them to their end.</summary>
		public static int Kill(object targetOrId, bool complete = false)
		{
			List<Tween> found = TweenManager.Find(targetOrId);
			foreach (Tween t in found) t.DoKill(complete);
			return found.Count;
		}

		public static int Pause(object targetOrId)
		{
			List<Tween> found = TweenManager.Find(targetOrId);
			foreach (Tween t in found) t.playing = false;
			return found.Count;
		}
	}

	public static class DOVirtual
	{
		public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
		{
			return new Tweener { duration = delay, onComplete = callback, independent = ignoreTimeScale, ease = Ease.Linear };
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
		public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
		public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
		public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }
		public static T SetAutoKill<T>(this T t, bool autoKill = true) where T : Tween { t.autoKill = autoKill; return t; }
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
		public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween { t.onStepComplete = action; return t; }
		public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
	}

	public static class TweenExtensions
	{
		/// <summary>Stops the tween for good; complete first runs it to its end (callbacks included). A null tween is ignored.</summary>
		public static void Kill(this Tween t, bool complete = false) { if (t != null) t.DoKill(complete); }
		public static T Play<T>(this T t) where T : Tween { t.playing = true; return t; }
		public static void Restart(this Tween t, bool includeDelay = true) { t.DoRestart(includeDelay); }
	}
}

namespace DG.Tweening.Core
{
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T value);

	public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct { }
}

namespace DG.Tweening.Plugins.Options
{
	public struct FloatOptions { }
	public struct VectorOptions { }
	public struct ColorOptions { }
}
