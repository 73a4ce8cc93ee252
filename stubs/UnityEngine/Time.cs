// Stand-in for the Unity engine's Time: fixed steps of 1/60 s driven by EngineHost.RunFrames.
namespace UnityEngine
{
	public static class Time
	{
		internal static double s_time, s_unscaledTime;
		internal static float s_deltaTime, s_unscaledDeltaTime;
		static float s_timeScale = 1f;

		public static float time { get { return (float)s_time; } }
		public static float deltaTime { get { return s_deltaTime; } }
		public static float unscaledTime { get { return (float)s_unscaledTime; } }
		public static float unscaledDeltaTime { get { return s_unscaledDeltaTime; } }
		/// <summary>
		/// This follows the stepped unscaled time, not the wall clock Unity reads, so it grows only
		/// as frames advance.
		/// </summary>
		public static float realtimeSinceStartup { get { return (float)s_unscaledTime; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static int frameCount { get; internal set; }
		public static float timeScale
		{
			get { return s_timeScale; }
			set { s_timeScale = value < 0f ? 0f : value; }
		}

		internal static void Advance(double step)
		{
			frameCount++;
			s_unscaledDeltaTime = (float)step;
			s_deltaTime = (float)(step * s_timeScale);
			s_unscaledTime += step;
			s_time += step * s_timeScale;
		}

		internal static void Reset()
		{
			s_time = s_unscaledTime = 0;
			s_deltaTime = s_unscaledDeltaTime = 0f;
			s_timeScale = 1f;
			frameCount = 0;
		}
	}
}
