// Stand-in for the Unity engine's Collider and BoxCollider: they keep their shape and switch; no physics runs.
namespace UnityEngine
{
	public class Collider : Component
	{
		bool m_enabled = true;

		public bool enabled { get { return m_enabled; } set { m_enabled = value; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
	}
}
