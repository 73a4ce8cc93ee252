// Stand-in for the Unity engine's Screen: a 750x1334 player window.
namespace UnityEngine
{
	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public class Screen
	{
		public static int width { get; private set; } = 750;
		public static int height { get; private set; } = 1334;
		public static bool fullScreen { get; set; }
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

		/// <summary>
		/// The new size takes effect at once here, while Unity applies it when the current frame
		/// ends.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
		}
	}
}
