// Stand-in for the Unity engine's Gizmos: editor drawing, nothing is drawn.
namespace UnityEngine
{
	public class Gizmos
	{
		public static Color color { get; set; } = Color.white;

		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawSphere(Vector3 center, float radius) { }
	}
}
