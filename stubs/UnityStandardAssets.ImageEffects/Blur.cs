// Stand-in for the engine's standard image effect Blur (UnityStandardAssets.ImageEffects): a camera
// component holding its settings; nothing is drawn.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class Blur : MonoBehaviour
	{
		public int iterations = 3;
		public float blurSpread = 0.6f;
		public Shader blurShader;
	}
}
