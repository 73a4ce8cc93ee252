// Stand-in for the Unity engine's GUIUtility: the system copy buffer is a string kept for the run.
namespace UnityEngine
{
	public class GUIUtility
	{
		public static string systemCopyBuffer { get; set; } = string.Empty;
	}
}
