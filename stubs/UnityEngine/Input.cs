// Stand-in for the Unity engine: mouse input, set by the host between frames.
namespace UnityEngine
{
	public static class Input
	{
		static readonly bool[] held = new bool[3];
		static readonly bool[] pressed = new bool[3];
		static readonly bool[] released = new bool[3];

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
			mousePosition = Vector3.zero;
		}
	}
}
