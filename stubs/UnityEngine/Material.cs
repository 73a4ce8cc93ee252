// Stand-in for the Unity engine's Material: keeps its shader, texture, colour and queue.
namespace UnityEngine
{
	public class Material : Object
	{
		// A blank placeholder for a material that is not here (Resources.Load).
		Material() { }

		public Material(Shader shader) { this.shader = shader; }

		public Material(Material source)
		{
			shader = source.shader;
			mainTexture = source.mainTexture;
			color = source.color;
			renderQueue = source.renderQueue;
			name = source.name;
		}

		public Shader shader { get; set; }
		public Texture mainTexture { get; set; }
		public Color color { get; set; } = Color.white;

		/// -1: the shader's queue.
		public int renderQueue { get; set; } = -1;
	}
}
