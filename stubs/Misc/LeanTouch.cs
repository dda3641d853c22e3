// Stand-in for Lean Touch (Lean.Touch): the pinch event the game listens to; no touches come here, so it never fires.
using System;

namespace Lean.Touch
{
	public static class LeanTouch
	{
		public static event Action<float> OnPinch;
	}
}
