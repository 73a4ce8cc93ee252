// Stand-in for the Unity engine's TextAsset: the text of a file in the project's assets.
namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly string m_text;

		public TextAsset() : this(string.Empty) { }

		public TextAsset(string text) { m_text = text; }

		public string text { get { return m_text; } }
	}
}
