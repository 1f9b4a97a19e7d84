/*
 * Keeps one shared AudioPlayer with five simple sources, so up to five one-off clips can sound at
 * once. Create must run before Play or Clean.
 */
using Assets.game.common.audio;
using UnityEngine;

namespace Assets.game.audio {
	public static class GlobalAudioPlayer {
		private static AudioPlayer audioPlayer;

		public static void Create() {
			audioPlayer = new AudioPlayer("global_audio_player");
			audioPlayer.AddNewSimpleSource("1");
			audioPlayer.AddNewSimpleSource("2");
			audioPlayer.AddNewSimpleSource("3");
			audioPlayer.AddNewSimpleSource("4");
			audioPlayer.AddNewSimpleSource("5");
		}

		public static void Play(AudioClip clip) {
			// When all five sources are busy, GetFreeSource yields null and the clip is skipped
			// rather than queued.
			string srcId = audioPlayer.GetFreeSource();
			if (srcId != null) {
				audioPlayer.Play(srcId, clip);				
			}
		}

		public static void Clean() {
			audioPlayer.Drop();
		}
	}
}
