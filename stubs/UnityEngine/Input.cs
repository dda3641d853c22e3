// Stand-in for the Unity engine (UnityEngine): Input as the host feeds it. A key or mouse button fed with Press is down
// in the next frame and up in the frame after; the mouse position, axes and touches hold what was last fed.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None, Backspace, Tab, Return, Escape, Space, UpArrow, DownArrow, RightArrow, LeftArrow, LeftShift, RightShift, LeftControl, RightControl,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Mouse0, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static readonly List<KeyValuePair<KeyCode, bool>> pending = new List<KeyValuePair<KeyCode, bool>>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static Touch[] touchList = new Touch[0];

		static Input()
		{
			Engine.BeforeUpdate += NextFrame;
			Engine.OnReset += () => { held.Clear(); down.Clear(); up.Clear(); pending.Clear(); axes.Clear(); touchList = new Touch[0]; mousePosition = Vector3.zero; };
		}

		// ---- fed by the host ----
		/// <summary>Holds the key for one frame: down in the next frame, up in the frame after.</summary>
		public static void Press(KeyCode key) { SetKey(key, true); SetKey(key, false); }
		/// <summary>Presses or releases the key from the next frame on (one change per key and frame).</summary>
		public static void SetKey(KeyCode key, bool pressed) { pending.Add(new KeyValuePair<KeyCode, bool>(key, pressed)); }
		public static void PressMouse(int button, Vector3 position) { mousePosition = position; Press(KeyCode.Mouse0 + button); }
		public static void SetAxis(string name, float value) { axes[name] = value; }
		public static void SetTouches(params Touch[] touches) { touchList = touches ?? new Touch[0]; }

		static void NextFrame()
		{
			down.Clear(); up.Clear();
			HashSet<KeyCode> changed = new HashSet<KeyCode>();
			for (int i = 0; i < pending.Count; i++)
			{
				KeyValuePair<KeyCode, bool> p = pending[i];
				if (!changed.Add(p.Key)) continue;
				pending.RemoveAt(i--);
				if (p.Value && held.Add(p.Key)) down.Add(p.Key);
				else if (!p.Value && held.Remove(p.Key)) up.Add(p.Key);
			}
		}

		// ---- read by the game ----
		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
		public static bool anyKey { get { return held.Count > 0; } }
		public static bool anyKeyDown { get { return down.Count > 0; } }
		public static Vector3 mousePosition { get; set; }
		public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0; }
		public static float GetAxisRaw(string name) { return GetAxis(name); }
		public static int touchCount { get { return touchList.Length; } }
		public static Touch GetTouch(int index) { return touchList[index]; }
		public static Touch[] touches { get { return (Touch[])touchList.Clone(); } }
	}
}
