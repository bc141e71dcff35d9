// Stand-in for the Unity engine's particle systems and audio sources: nothing is drawn or heard,
// they keep their play state.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public float time;
		public bool isPlaying;

		public void Play()
		{
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}

		public void Simulate(float t)
		{
			time += t;
		}
	}

	public class AudioSource : Behaviour
	{
		public bool isPlaying;

		public void Play()
		{
			isPlaying = true;
		}
	}
}
