// Stand-in for DOTween (DG.Tweening): the shortcut tweens on engine objects that the game calls (DOFade, DOColor,
// DOMove..., DORotate, DOScale, DOPath, DOSizeDelta, DOIntensity), and DOKill. Single-axis tweens change only their axis.
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening
{
	static class Tweens
	{
		/// <summary>A tween from the value read when it starts (after its delay) to end; lerp(from, end, eased x).</summary>
		internal static TweenerCore<T, T, O> Make<T, O>(object target, DOGetter<T> get, DOSetter<T> set, T end, float duration, Func<T, T, float, T> lerp) where O : struct
		{
			T from = default(T);
			return new TweenerCore<T, T, O> { target = target, duration = duration, startup = () => from = get(), apply = x => set(lerp(from, end, x)) };
		}

		internal static float Lerp(float a, float b, float x) { return x == 1 ? b : a + (b - a) * x; }
		static Color Lerp(Color a, Color b, float x) { return x == 1 ? b : a + (b - a) * x; }

		internal static TweenerCore<float, float, FloatOptions> Float(object target, DOGetter<float> get, DOSetter<float> set, float end, float duration)
		{
			return Make<float, FloatOptions>(target, get, set, end, duration, Lerp);
		}

		internal static TweenerCore<Color, Color, ColorOptions> Tint(object target, DOGetter<Color> get, DOSetter<Color> set, Color end, float duration)
		{
			return Make<Color, ColorOptions>(target, get, set, end, duration, Lerp);
		}

		internal static TweenerCore<Color, Color, ColorOptions> Alpha(object target, DOGetter<Color> get, DOSetter<Color> set, float end, float duration)
		{
			TweenerCore<Color, Color, ColorOptions> t = DOTween.ToAlpha(get, set, end, duration);
			t.target = target;
			return t;
		}

		internal static TweenerCore<Vector3, Vector3, VectorOptions> Vector(object target, DOGetter<Vector3> get, DOSetter<Vector3> set, Vector3 end, float duration)
		{
			return Make<Vector3, VectorOptions>(target, get, set, end, duration, (a, b, x) => x == 1 ? b : Vector3.LerpUnclamped(a, b, x));
		}

		/// <summary>Tweens one axis (0 x, 1 y, 2 z); the other axes are read live, so tweens of other axes run alongside.</summary>
		internal static TweenerCore<Vector3, Vector3, VectorOptions> Axis(object target, DOGetter<Vector3> get, DOSetter<Vector3> set, int axis, float end, float duration)
		{
			Vector3 e = Vector3.zero;
			e[axis] = end;
			return Make<Vector3, VectorOptions>(target, get, set, e, duration, (a, b, x) => { Vector3 v = get(); v[axis] = Lerp(a[axis], b[axis], x); return v; });
		}

		internal static TweenerCore<Vector3, Vector3, VectorOptions> Euler(object target, DOGetter<Vector3> get, DOSetter<Vector3> set, Vector3 end, float duration, RotateMode mode)
		{
			return Make<Vector3, VectorOptions>(target, get, set, end, duration, (a, b, x) =>
			{
				if (x == 1) return b;
				Vector3 to = mode == RotateMode.Fast ? a + new Vector3(Mathf.DeltaAngle(a.x, b.x), Mathf.DeltaAngle(a.y, b.y), Mathf.DeltaAngle(a.z, b.z)) : b;
				return Vector3.LerpUnclamped(a, to, x);
			});
		}

		/// <summary>The point at x (0..1) of the length of the polyline from start through the waypoints.</summary>
		internal static Vector3 AlongPath(Vector3 start, Vector3[] path, float x)
		{
			if (x >= 1) return path[path.Length - 1];
			float total = 0;
			Vector3 p = start;
			foreach (Vector3 w in path) { total += Vector3.Distance(p, w); p = w; }
			float left = Mathf.Max(0, x) * total;
			p = start;
			foreach (Vector3 w in path)
			{
				float d = Vector3.Distance(p, w);
				if (left <= d && d > 0) return Vector3.LerpUnclamped(p, w, left / d);
				left -= d;
				p = w;
			}
			return p;
		}
	}

	public static class ShortcutExtensions
	{
		/// <summary>Kills the tweens whose target is this component; complete first runs them to their end.</summary>
		public static int DOKill(this Component target, bool complete = false) { return DOTween.Kill(target, complete); }
		public static TweenerCore<Color, Color, ColorOptions> DOFade(this Image target, float endValue, float duration) { return Tweens.Alpha(target, () => target.color, c => target.color = c, endValue, duration); }
		public static TweenerCore<Color, Color, ColorOptions> DOFade(this Text target, float endValue, float duration) { return Tweens.Alpha(target, () => target.color, c => target.color = c, endValue, duration); }
		public static TweenerCore<Color, Color, ColorOptions> DOFade(this SpriteRenderer target, float endValue, float duration) { return Tweens.Alpha(target, () => target.color, c => target.color = c, endValue, duration); }
		public static TweenerCore<float, float, FloatOptions> DOFade(this CanvasGroup target, float endValue, float duration) { return Tweens.Float(target, () => target.alpha, v => target.alpha = v, endValue, duration); }
		public static TweenerCore<float, float, FloatOptions> DOFade(this AudioSource target, float endValue, float duration) { return Tweens.Float(target, () => target.volume, v => target.volume = v, endValue, duration); }

		public static TweenerCore<Color, Color, ColorOptions> DOColor(this Image target, Color endValue, float duration) { return Tweens.Tint(target, () => target.color, c => target.color = c, endValue, duration); }
		public static TweenerCore<Color, Color, ColorOptions> DOColor(this Text target, Color endValue, float duration) { return Tweens.Tint(target, () => target.color, c => target.color = c, endValue, duration); }
		public static TweenerCore<Color, Color, ColorOptions> DOColor(this SpriteRenderer target, Color endValue, float duration) { return Tweens.Tint(target, () => target.color, c => target.color = c, endValue, duration); }
		public static TweenerCore<Color, Color, ColorOptions> DOColor(this Light target, Color endValue, float duration) { return Tweens.Tint(target, () => target.color, c => target.color = c, endValue, duration); }
		public static TweenerCore<float, float, FloatOptions> DOIntensity(this Light target, float endValue, float duration) { return Tweens.Float(target, () => target.intensity, v => target.intensity = v, endValue, duration); }

		/// <summary>
		/// The snapping argument is ignored here and in the other shortcuts that take one. In
		/// DOTween, passing true rounds the tweened values to whole numbers.
		/// </summary>
		public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) { return Tweens.Vector(target, () => target.position, v => target.position = v, endValue, duration); }
		public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveY(this Transform target, float endValue, float duration, bool snapping = false) { return Tweens.Axis(target, () => target.position, v => target.position = v, 1, endValue, duration); }
		public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false) { return Tweens.Axis(target, () => target.localPosition, v => target.localPosition = v, 0, endValue, duration); }
		public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false) { return Tweens.Axis(target, () => target.localPosition, v => target.localPosition = v, 1, endValue, duration); }
		public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, float endValue, float duration) { return Tweens.Vector(target, () => target.localScale, v => target.localScale = v, new Vector3(endValue, endValue, endValue), duration); }
		public static TweenerCore<Vector3, Vector3, VectorOptions> DOScaleX(this Transform target, float endValue, float duration) { return Tweens.Axis(target, () => target.localScale, v => target.localScale = v, 0, endValue, duration); }
		public static TweenerCore<Vector3, Vector3, VectorOptions> DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) { return Tweens.Euler(target, () => target.eulerAngles, v => target.eulerAngles = v, endValue, duration, mode); }
		public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) { return Tweens.Euler(target, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration, mode); }
		public static TweenerCore<Vector2, Vector2, VectorOptions> DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
		{
			return Tweens.Make<Vector2, VectorOptions>(target, () => target.sizeDelta, v => target.sizeDelta = v, endValue, duration, (a, b, x) => x == 1 ? b : Vector2.LerpUnclamped(a, b, x));
		}

		/// <summary>Moves from the current position through the waypoints, straight lines at even speed (any path type).</summary>
		public static TweenerCore<Vector3, Vector3, VectorOptions> DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
		{
			// In this stub, pathMode, resolution and gizmoColor are never read. In DOTween,
			// pathMode guides look-at orientation, resolution sets how finely curved paths are
			// sampled, and gizmoColor colours the path drawn in the editor.
			return Tweens.Make<Vector3, VectorOptions>(target, () => target.position, v => target.position = v, path[path.Length - 1], duration, (a, b, x) => Tweens.AlongPath(a, path, x));
		}
	}
}
