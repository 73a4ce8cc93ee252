// Stand-in for the Unity engine's Input: a desktop with no key pressed and a mouse that the host or a test may move and press.
namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Return = 13,
		Escape = 27,
		Space = 32,
	}

	public class Input
	{
		static Vector3 s_mousePosition;
		static readonly bool[] s_held = new bool[3];
		static readonly int[] s_downFrame = { -1, -1, -1 };
		static readonly int[] s_upFrame = { -1, -1, -1 };

		public static Vector3 mousePosition { get { return s_mousePosition; } }
		public static bool multiTouchEnabled { get; set; } = true;

		/// No keyboard is fed: no key is released.
		public static bool GetKeyUp(KeyCode key) { return false; }

		public static bool GetMouseButton(int button) { return s_held[button]; }
		public static bool GetMouseButtonDown(int button) { return s_downFrame[button] == Time.frameCount; }
		public static bool GetMouseButtonUp(int button) { return s_upFrame[button] == Time.frameCount; }

		/// Places the pointer (pixels from the bottom left) for a host or test that taps.
		public static void SetMousePosition(Vector3 position) { s_mousePosition = position; }

		/// Presses or releases a button (0 left, 1 right, 2 middle); the next frame sees the change.
		public static void SetMouseButton(int button, bool down)
		{
			if (s_held[button] == down) return;
			s_held[button] = down;
			if (down) s_downFrame[button] = Time.frameCount + 1;
			else s_upFrame[button] = Time.frameCount + 1;
		}
	}
}
