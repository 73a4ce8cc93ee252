// Stand-in for the Unity engine's ParticleSystem: plays and stops, no particles are drawn.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		bool m_playing = true;

		public bool isPlaying { get { return m_playing; } }

		public void Play() { m_playing = true; }
		public void Stop() { m_playing = false; }
	}
}
