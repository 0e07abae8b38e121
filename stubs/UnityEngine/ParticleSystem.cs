// Stand-in for UnityEngine.ParticleSystem: plays nothing; comes with its renderer as in Unity.
namespace UnityEngine
{
	[RequireComponent(typeof(ParticleSystemRenderer))]
	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
		bool playing;

		public bool isPlaying { get { return playing; } }

		public void Play() { playing = true; }
	}
}
