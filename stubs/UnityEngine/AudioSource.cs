// Stand-in for UnityEngine.AudioSource and AudioClip: keeps the settings, plays nothing.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get { return 0f; } }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool playOnAwake = true;
		public bool bypassReverbZones;
		bool playing;

		public bool isPlaying { get { return playing && clip != null; } }

		public void Play() { playing = true; }
		public void Pause() { playing = false; }
	}
}
