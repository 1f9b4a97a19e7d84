// Stand-in for the Unity engine (UnityEngine.Video): VideoPlayer. Videos are art: a player is prepared at once and
// its playing ends at once (isPlaying is true only in the frame Play was called).
namespace UnityEngine.Video {
	public sealed class VideoPlayer : Behaviour {
		private int playFrame = -1;

		public bool isPrepared => true;

		public bool isPlaying => Time.frameCount <= playFrame;

		public void Prepare() {
		}

		public void Play() => playFrame = Engine.CurrentOrNextFrame;
	}
}
