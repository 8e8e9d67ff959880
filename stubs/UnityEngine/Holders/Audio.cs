// Stand-in of the Unity engine: audio holders. Nothing is heard; Play makes isPlaying true until Stop or the clip's end,
// and PlayOneShot plays its clip the same way (the source's clip becomes the one shot).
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
		float started;
		/// <summary>Playing since Play until Stop; a clip that is not looped ends after its length, when it has one.</summary>
		public bool isPlaying { get { return playing && clipValue != null && (loop || clipValue.length <= 0f || Time.time - started < clipValue.length); } }
		public void Play() { playing = true; started = Time.time; }
		public void Play(ulong delay) { Play(); }
		public void Stop() { playing = false; }
		public void Pause() { playing = false; }
		public void PlayOneShot(AudioClip clip) { clipValue = clip; Play(); }
		public void PlayOneShot(AudioClip clip, float volumeScale) { PlayOneShot(clip); }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}
}
