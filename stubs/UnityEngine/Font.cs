// Stand-in for the Unity engine's Font asset.
namespace UnityEngine
{
	public class Font : Object
	{
	}
}
