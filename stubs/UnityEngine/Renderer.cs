// Stand-in for the Unity engine's Renderer, MeshRenderer and MeshFilter: they keep what is set, nothing is drawn.
namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode { Off = 0, On = 1, TwoSided = 2, ShadowsOnly = 3 }
}

namespace UnityEngine
{
	public class Renderer : Component
	{
		bool m_enabled = true;
		Material m_shared;
		bool m_instanced;

		public bool enabled { get { return m_enabled; } set { m_enabled = value; } }

		public Rendering.ShadowCastingMode shadowCastingMode { get; set; } = Rendering.ShadowCastingMode.On;
		public bool receiveShadows { get; set; } = true;
		public bool useLightProbes { get; set; } = true;

		public Material sharedMaterial { get { return m_shared; } set { m_shared = value; m_instanced = false; } }

		/// Reading it the first time gives the renderer its own copy of the shared material.
		public Material material
		{
			get
			{
				if (!m_instanced && m_shared != null)
				{
					Material copy = new Material(m_shared);
					copy.name = m_shared.name + " (Instance)";
					m_shared = copy;
					m_instanced = true;
				}
				return m_shared;
			}
			set { m_shared = value; m_instanced = value != null; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public sealed class MeshFilter : Component
	{
		Mesh m_mesh;

		public Mesh sharedMesh { get { return m_mesh; } set { m_mesh = value; } }
		public Mesh mesh { get { return m_mesh; } set { m_mesh = value; } }
	}
}
