// Stand-in for the Unity engine (UnityEngine): AudioSource and AudioListener. Clips are blank, so a played source
// stops at once: isPlaying is true in the frame Play was called and false from the next frame on.
namespace UnityEngine {
	public class AudioBehaviour : Behaviour {
	}

	public sealed class AudioSource : AudioBehaviour {
		private bool playing;
		private int playFrame;

		public AudioClip clip { get; set; }

		public bool isPlaying => playing && Time.frameCount <= playFrame;

		public bool loop { get; set; }

		public bool playOnAwake { get; set; } = true;

		public bool mute { get; set; }

		public float volume { get; set; } = 1f;

		public float pitch { get; set; } = 1f;

		public float time { get; set; }

		public float spatialBlend { get; set; }

		public bool spatialize { get; set; }

		public float minDistance { get; set; } = 1f;

		public float maxDistance { get; set; } = 500f;

		public AudioRolloffMode rolloffMode { get; set; } = AudioRolloffMode.Logarithmic;

		public int priority { get; set; } = 128;

		public float panStereo { get; set; }

		public void Play() {
			playing = true;
			playFrame = Engine.inFrame ? Time.frameCount : Time.frameCount + 1;
		}

		public void Play(ulong delay) => Play();

		public void PlayDelayed(float delay) => Play();

		public void PlayOneShot(AudioClip clip) {
		}

		public void PlayOneShot(AudioClip clip, float volumeScale) {
		}

		public void Stop() => playing = false;

		public void Pause() => playing = false;

		public void UnPause() {
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) {
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) {
		}
	}

	public enum AudioRolloffMode {
		Logarithmic = 0,
		Linear = 1,
		Custom = 2
	}

	public sealed class AudioListener : AudioBehaviour {
		public static float volume { get; set; } = 1f;

		public static bool pause { get; set; }
	}
}
