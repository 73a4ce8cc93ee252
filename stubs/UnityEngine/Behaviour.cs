// Stand-in for the Unity engine's Behaviour: a component that can be switched on and off.
namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool m_enabled = true;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value) return;
				m_enabled = value;
				if (this is MonoBehaviour mb) EngineHost.EnabledChanged(mb);
			}
		}

		public bool isActiveAndEnabled { get { return m_enabled && !m_destroyed && (object)gameObject != null && gameObject.activeInHierarchy; } }
	}
}
