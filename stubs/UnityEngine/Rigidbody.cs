// Stand-in for the Unity engine's Rigidbody: keeps its settings; no physics runs.
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public bool useGravity { get; set; } = true;
	}
}
