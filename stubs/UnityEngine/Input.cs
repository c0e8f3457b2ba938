// Stand-in for the Unity engine: mouse and named-button input, set by the host between frames.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly bool[] held = new bool[3];
		static readonly bool[] pressed = new bool[3];
		static readonly bool[] released = new bool[3];
		static readonly HashSet<string> heldButtons = new HashSet<string>();

		public static Vector3 mousePosition { get; set; }

		public static bool GetMouseButton(int button)
		{
			return Valid(button) && held[button];
		}

		public static bool GetMouseButtonDown(int button)
		{
			return Valid(button) && pressed[button];
		}

		public static bool GetMouseButtonUp(int button)
		{
			return Valid(button) && released[button];
		}

		public static bool GetButton(string buttonName)
		{
			return buttonName != null && heldButtons.Contains(buttonName);
		}

		// Host side: a named button of a remote or gamepad.
		public static void SetButton(string buttonName, bool isHeld)
		{
			if (isHeld)
			{
				heldButtons.Add(buttonName);
			}
			else
			{
				heldButtons.Remove(buttonName);
			}
		}

		// Host side: the next frame sees the press or release edge.
		public static void SetMouseButton(int button, bool isHeld)
		{
			if (!Valid(button) || held[button] == isHeld)
			{
				return;
			}
			held[button] = isHeld;
			if (isHeld)
			{
				pressed[button] = true;
			}
			else
			{
				released[button] = true;
			}
		}

		static bool Valid(int button)
		{
			return button >= 0 && button < held.Length;
		}

		internal static void EndFrame()
		{
			for (int i = 0; i < held.Length; i++)
			{
				pressed[i] = false;
				released[i] = false;
			}
		}

		internal static void ResetState()
		{
			EndFrame();
			for (int i = 0; i < held.Length; i++)
			{
				held[i] = false;
			}
			heldButtons.Clear();
			mousePosition = Vector3.zero;
		}
	}
}
