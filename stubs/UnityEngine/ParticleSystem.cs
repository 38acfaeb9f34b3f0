// Stand-in for the Unity engine: a particle system holds its settings and whether it plays; nothing is emitted.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public Color startColor = Color.white;
		public float startSpeed = 5f;
		public float startLifetime = 5f;

		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}
	}
}
