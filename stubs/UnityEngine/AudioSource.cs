// Stand-in for the Unity engine (UnityEngine): AudioSource. Clips are blank, so a played source
// stops at once: isPlaying is true in the frame Play was called and false from the next frame on.
namespace UnityEngine {
	public sealed class AudioSource : Behaviour {
		private int playFrame = -1;

		public AudioClip clip { get; set; }

		public bool isPlaying => Time.frameCount <= playFrame;

		public bool loop { get; set; }

		public float volume { get; set; } = 1f;

		public float time { get; set; }

		public float spatialBlend { get; set; }

		public bool spatialize { get; set; }

		public float minDistance { get; set; } = 1f;

		public float maxDistance { get; set; } = 500f;

		public AudioRolloffMode rolloffMode { get; set; } = AudioRolloffMode.Logarithmic;

		public void Play() => playFrame = Engine.CurrentOrNextFrame;

		public void Stop() => playFrame = -1;
	}

	public enum AudioRolloffMode {
		Logarithmic = 0,
		Linear = 1,
		Custom = 2
	}
}
