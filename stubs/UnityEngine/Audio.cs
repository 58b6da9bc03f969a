// Stand-in for Unity's audio (AudioSource, AudioClip, AudioListener, AudioRolloffMode): keeps state, plays nothing.
namespace UnityEngine
{
	public enum AudioRolloffMode { Logarithmic, Linear }

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f;
		public bool loop, mute, playOnAwake = true;
		public AudioRolloffMode rolloffMode;
		bool playing;

		public bool isPlaying { get { return playing; } }
		public void Play() { playing = true; }
		public void Stop() { playing = false; }
	}

	public static class AudioListener
	{
		public static float volume = 1f;
	}
}
