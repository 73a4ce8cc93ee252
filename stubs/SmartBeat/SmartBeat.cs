// Stand-in for the crash-report SDK's entry class (SmartBeat.SmartBeat) that
// src/SmartBeat/SmartBeatBehaviour.cs calls. Nothing is sent anywhere: it keeps what it is given.
using System.Collections.Generic;

namespace SmartBeat
{
	public static class SmartBeat
	{
		public static string appKey { get; private set; }
		public static bool anrEnabled { get; private set; }
		public static bool paused { get; private set; }
		public static readonly Dictionary<string, string> extraData = new Dictionary<string, string>();

		public static void init(string appKey, bool enableAnr)
		{
			SmartBeat.appKey = appKey;
			anrEnabled = enableAnr;
		}

		public static void addExtraData(string key, string value) { extraData[key] = value; }

		public static void onPause(bool pause) { paused = pause; }
	}
}
