// Stand-in for the Unity engine's Mesh: keeps the arrays that are set.
namespace UnityEngine
{
	public sealed class Mesh : Object
	{
		Vector3[] m_vertices = new Vector3[0];
		Vector3[] m_normals = new Vector3[0];
		Color[] m_colors = new Color[0];
		int[] m_triangles = new int[0];

		public Vector3[] vertices { get { return (Vector3[])m_vertices.Clone(); } set { m_vertices = (Vector3[])value.Clone(); } }
		public Vector3[] normals { get { return (Vector3[])m_normals.Clone(); } set { m_normals = (Vector3[])value.Clone(); } }
		public Color[] colors { get { return (Color[])m_colors.Clone(); } set { m_colors = (Color[])value.Clone(); } }
		public int[] triangles { get { return (int[])m_triangles.Clone(); } set { m_triangles = (int[])value.Clone(); } }
		public int vertexCount { get { return m_vertices.Length; } }

		public void Clear()
		{
			m_vertices = new Vector3[0];
			m_normals = new Vector3[0];
			m_colors = new Color[0];
			m_triangles = new int[0];
		}

		/// Bounds serve drawing and culling only, which do not happen here.
		public void RecalculateBounds() { }
	}
}
