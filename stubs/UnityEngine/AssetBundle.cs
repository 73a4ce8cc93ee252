// Stand-in for the Unity engine's AssetBundle: no bundles are loaded here.
namespace UnityEngine
{
	public class AssetBundle : Object
	{
	}
}
