// Stand-in for InControl (gamepad input): one device, the pad the host drives (host `pad CONTROL`). Its controls are
// held or let go by the host; their state is taken once a frame (Engine.BeforeUpdate), so WasPressed/WasReleased hold
// for the one frame after a change. Engine.OnReset gives a fresh device.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace InControl
{
	public enum InputControlType
	{
		None,
		LeftStickUp, LeftStickDown, LeftStickLeft, LeftStickRight, LeftStickButton,
		RightStickUp, RightStickDown, RightStickLeft, RightStickRight,
		DPadUp, DPadDown, DPadLeft, DPadRight,
		LeftTrigger, RightTrigger, LeftBumper, RightBumper,
		Action1, Action2, Action3, Action4,
		Start, Options, Menu, Command,
		LeftStickY, RightStickY
	}

	/// <summary>One control: its value this frame and the frame before.</summary>
	public class InputControl
	{
		const float PressThreshold = 0.5f;
		float lastValue;
		public readonly InputControlType Target;
		public InputControl(InputControlType target) { Target = target; }
		public float Value { get; private set; }
		public float LastValue { get { return lastValue; } }
		public bool IsPressed { get { return Math.Abs(Value) > PressThreshold; } }
		public bool WasPressed { get { return IsPressed && Math.Abs(lastValue) <= PressThreshold; } }
		public bool WasReleased { get { return !IsPressed && Math.Abs(lastValue) > PressThreshold; } }
		internal void Commit(float value) { lastValue = Value; Value = value; }
	}

	/// <summary>A stick or the d-pad: x is right minus left, y is up minus down.</summary>
	public class TwoAxisInputControl
	{
		public readonly InputControl Left, Right, Up, Down;
		public TwoAxisInputControl(InputControl left, InputControl right, InputControl up, InputControl down) { Left = left; Right = right; Up = up; Down = down; }
		public Vector2 Value { get { return new Vector2(Right.Value - Left.Value, Up.Value - Down.Value); } }
		Vector2 LastValue { get { return new Vector2(Right.LastValue - Left.LastValue, Up.LastValue - Down.LastValue); } }
		public float X { get { return Value.x; } }
		public float Y { get { return Value.y; } }
		public bool IsPressed { get { return Value != Vector2.zero; } }
		public bool WasPressed { get { return IsPressed && LastValue == Vector2.zero; } }
		public bool WasReleased { get { return !IsPressed && LastValue != Vector2.zero; } }
	}

	public class InputDevice
	{
		readonly Dictionary<InputControlType, InputControl> controls = new Dictionary<InputControlType, InputControl>();
		readonly HashSet<InputControlType> held = new HashSet<InputControlType>();
		/// <summary>
		/// Name is fixed here, while InControl gives each attached device its own name.
		/// </summary>
		public string Name = "Gamepad";
		public readonly TwoAxisInputControl LeftStick, RightStick, DPad;

		public InputDevice()
		{
			foreach (InputControlType t in Enum.GetValues(typeof(InputControlType))) controls[t] = new InputControl(t);
			LeftStick = new TwoAxisInputControl(LeftStickLeft, LeftStickRight, LeftStickUp, LeftStickDown);
			RightStick = new TwoAxisInputControl(RightStickLeft, RightStickRight, RightStickUp, RightStickDown);
			DPad = new TwoAxisInputControl(DPadLeft, DPadRight, DPadUp, DPadDown);
		}

		public InputControl GetControl(InputControlType type) { return controls[type]; }
		public InputControl LeftStickUp { get { return controls[InputControlType.LeftStickUp]; } }
		public InputControl LeftStickDown { get { return controls[InputControlType.LeftStickDown]; } }
		public InputControl LeftStickLeft { get { return controls[InputControlType.LeftStickLeft]; } }
		public InputControl LeftStickRight { get { return controls[InputControlType.LeftStickRight]; } }
		public InputControl RightStickUp { get { return controls[InputControlType.RightStickUp]; } }
		public InputControl RightStickDown { get { return controls[InputControlType.RightStickDown]; } }
		public InputControl RightStickLeft { get { return controls[InputControlType.RightStickLeft]; } }
		public InputControl RightStickRight { get { return controls[InputControlType.RightStickRight]; } }
		public InputControl DPadUp { get { return controls[InputControlType.DPadUp]; } }
		public InputControl DPadDown { get { return controls[InputControlType.DPadDown]; } }
		public InputControl DPadLeft { get { return controls[InputControlType.DPadLeft]; } }
		public InputControl DPadRight { get { return controls[InputControlType.DPadRight]; } }
		public InputControl Action1 { get { return controls[InputControlType.Action1]; } }
		public InputControl Action2 { get { return controls[InputControlType.Action2]; } }
		public InputControl Action3 { get { return controls[InputControlType.Action3]; } }
		public InputControl Action4 { get { return controls[InputControlType.Action4]; } }
		public InputControl LeftBumper { get { return controls[InputControlType.LeftBumper]; } }
		public InputControl RightBumper { get { return controls[InputControlType.RightBumper]; } }
		public InputControl LeftTrigger { get { return controls[InputControlType.LeftTrigger]; } }
		public InputControl RightTrigger { get { return controls[InputControlType.RightTrigger]; } }
		public InputControl Command { get { return controls[InputControlType.Command]; } }
		public InputControl Menu { get { return controls[InputControlType.Menu]; } }
		public bool CommandWasPressed { get { return Command.WasPressed; } }

		/// <summary>The host holds (1) or lets go (0) a control; it shows from the next frame on.</summary>
		public void SetHeld(InputControlType type, bool down) { if (down) held.Add(type); else held.Remove(type); }

		/// <summary>Takes this frame's state: held controls read 1, the stick Y axes follow their stick unless held.</summary>
		internal void Update()
		{
			foreach (KeyValuePair<InputControlType, InputControl> kv in controls)
				if (kv.Key != InputControlType.LeftStickY && kv.Key != InputControlType.RightStickY) kv.Value.Commit(held.Contains(kv.Key) ? 1 : 0);
			controls[InputControlType.LeftStickY].Commit(held.Contains(InputControlType.LeftStickY) ? 1 : LeftStick.Y);
			controls[InputControlType.RightStickY].Commit(held.Contains(InputControlType.RightStickY) ? 1 : RightStick.Y);
		}
	}

	public static class InputManager
	{
		static InputDevice device = new InputDevice();
		static InputManager()
		{
			Engine.BeforeUpdate += () => device.Update();
			Engine.OnReset += () => device = new InputDevice();
		}
		public static InputDevice ActiveDevice { get { return device; } }
		/// <summary>
		/// There is always exactly one device, and each call builds a new array; InControl lists
		/// only the devices attached, which may be none.
		/// </summary>
		public static IList<InputDevice> Devices { get { return new[] { device }; } }
	}

	// Named by the first commit's BindingSourceListener; nothing here makes bindings.
	public abstract class BindingSource { }
	/// <summary>
	/// This class has no members, unlike InControl's options for listening for a binding.
	/// </summary>
	public class BindingListenOptions { }
}
