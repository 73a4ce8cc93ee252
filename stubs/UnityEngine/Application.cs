// Stand-in for the Unity engine's Application: answers as a desktop player unless the host gives the platform.
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13,
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork,
	}

	public class Application
	{
		static string s_dataPath;
		static string s_persistentDataPath;

		internal static RuntimePlatform s_platform = RuntimePlatform.WindowsPlayer;

		public static RuntimePlatform platform { get { return s_platform; } }

		/// The host (start/ or a test) gives the platform the player runs on.
		public static void SetPlatform(RuntimePlatform value) { s_platform = value; }

		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }

		/// The player's version, as its build settings would give it.
		public static string version { get { return "1.0.0"; } }

		/// -1: the platform's default rate.
		public static int targetFrameRate { get; set; } = -1;

		/// The loopback server is always there.
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

		/// Folders under the system's temp folder, made on first use.
		public static string dataPath { get { return Folder(ref s_dataPath, "Data"); } }

		public static string persistentDataPath { get { return Folder(ref s_persistentDataPath, "Persistent"); } }

		static string Folder(ref string path, string name)
		{
			if (path == null)
			{
				path = Path.Combine(Path.GetTempPath(), "GameStandIn", name).Replace('\\', '/');
				Directory.CreateDirectory(path);
			}
			return path;
		}

		/// No browser here: the address is logged.
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }

		/// The player does not stop the host's frame loop; the call is logged.
		public static void Quit() { Debug.Log("Application.Quit"); }
	}
}
