// Stand-in of the Unity engine: audio holders. Nothing is heard; Play makes isPlaying true until Stop.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; set; }
	}

	public class AudioSource : Behaviour
	{
		[SerializeField] AudioClip clipValue;
		bool playing;
		public AudioClip clip { get { return clipValue; } set { clipValue = value; } }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public float dopplerLevel { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		public bool isPlaying { get { return playing && clipValue != null; } }
		public void Play() { playing = true; }
		public void Play(ulong delay) { playing = true; }
		public void Stop() { playing = false; }
		public void Pause() { playing = false; }
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}
}
