// Stand-in for the Unity engine's Application: answers as a desktop player.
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

		public static RuntimePlatform platform { get { return RuntimePlatform.WindowsPlayer; } }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }

		/// The player's version, as its build settings would give it.
		public static string version { get { return "1.0.0"; } }

		/// -1: the platform's default rate.
		public static int targetFrameRate { get; set; } = -1;

		/// The loopback server is always there.
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

		/// A folder under the system's temp folder, made on first use.
		public static string dataPath
		{
			get
			{
				if (s_dataPath == null)
				{
					s_dataPath = Path.Combine(Path.GetTempPath(), "GameStandIn", "Data").Replace('\\', '/');
					Directory.CreateDirectory(s_dataPath);
				}
				return s_dataPath;
			}
		}

		/// No browser here: the address is logged.
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }

		/// The player does not stop the host's frame loop; the call is logged.
		public static void Quit() { Debug.Log("Application.Quit"); }
	}
}
