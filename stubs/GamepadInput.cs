// Stand-in for the GamepadInput pad reader, not the library: it gives back what the start says
// each pad holds (buttons and left stick) in the current frame.
using System;
using UnityEngine;

namespace GamepadInput
{
	public static class GamePad
	{
		public enum Button { A, X }
		public enum Index { One, Two }
		public enum Axis { LeftStick }

		static Button[][] held = { new Button[0], new Button[0] };
		static Button[][] last = { new Button[0], new Button[0] };
		static Vector2[] sticks = new Vector2[2];

		/// <summary>
		/// Set by the start once a frame, before the frame runs.
		/// </summary>
		public static void Hold(Index index, Vector2 stick, Button[] buttons)
		{
			last[(int)index] = held[(int)index];
			held[(int)index] = buttons;
			sticks[(int)index] = stick;
		}

		public static bool GetButton(Button button, Index index)
		{
			return Array.IndexOf(held[(int)index], button) >= 0;
		}

		// True only in the frame in which the button goes down.
		public static bool GetButtonDown(Button button, Index index)
		{
			return GetButton(button, index) && Array.IndexOf(last[(int)index], button) < 0;
		}

		public static Vector2 GetAxis(Axis axis, Index index, bool raw)
		{
			return sticks[(int)index];
		}
	}
}
