// Stand-in for the engine's standard image effect BloomOptimized (UnityStandardAssets.ImageEffects):
// a camera component; nothing is drawn.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class BloomOptimized : MonoBehaviour
	{
	}
}
