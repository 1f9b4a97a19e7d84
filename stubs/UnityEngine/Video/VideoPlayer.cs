// Stand-in for the Unity engine (UnityEngine.Video): VideoPlayer. Videos are art: a player is prepared at once and
// its playing ends at once (isPlaying is true only in the frame Play was called).
namespace UnityEngine.Video {
	public sealed class VideoPlayer : Behaviour {
		private bool playing;
		private int playFrame;

		public bool isPrepared => true;

		public bool isPlaying => playing && Time.frameCount <= playFrame;

		public bool playOnAwake { get; set; } = true;

		public bool isLooping { get; set; }

		public string url { get; set; }

		public double time { get; set; }

		public void Prepare() {
		}

		public void Play() {
			playing = true;
			playFrame = Engine.inFrame ? Time.frameCount : Time.frameCount + 1;
		}

		public void Pause() => playing = false;

		public void Stop() => playing = false;
	}
}
