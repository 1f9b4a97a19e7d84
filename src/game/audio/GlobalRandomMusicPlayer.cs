/*
 * Plays background music on one AudioPlayer source. The static constructor lists ten tracks and
 * preloads each through AudioClipHelper. Start plays a random track once through a FutureQueue.
 * Each completed, uncancelled play picks a different track, loads it asynchronously and queues its
 * playback, so tracks follow one another without end. StartHub instead loops a single calm track.
 * Stop cancels the queue and drops the player.
 */
using System.Collections.Generic;
using Assets.game.common.audio;
using TalteRel.common.future;
using TalteRel.common.future.utils;
using Assets.game.future;
using Assets.game.util;
using UnityEngine;

namespace Assets.game.audio {
	static class GlobalRandomMusicPlayer {
	
		private static AudioPlayer audioPlayer;
		private static FutureQueue queue;
		private static LoadResourcesAsyncFuture<AudioClip> loadFuture;

		static GlobalRandomMusicPlayer() {
			musicList = new List<string>();
			musicList.Add("audio/music/Battle_Worn");
			musicList.Add("audio/music/Heavy_Rider");
			musicList.Add("audio/music/LastManStanding");
			musicList.Add("audio/music/Stomper");
			musicList.Add("audio/music/TheStruggle");

			musicList.Add("audio/music/Brutal_Loop");
			musicList.Add("audio/music/FallingUp_Loop");
			musicList.Add("audio/music/Feelings_Loop");
			musicList.Add("audio/music/Punch_Loop");
			musicList.Add("audio/music/WorldOfTheDead_OneShot");

		
			foreach (string m in musicList) {
				AudioClipHelper.Load(m);
			}

		}

		private static readonly List<string> musicList;
		private static int currentIdx;

		public static void Start() {
			audioPlayer = new AudioPlayer("GlobalMusic");


			audioPlayer.AddNewSimpleSource("0", 1);

			GetId();

			queue = new FutureQueue();
			queue.onFutureComplete += QueueOnFutureComplete;
			queue.Add(audioPlayer.Play("0", AudioClipHelper.Load(musicList[currentIdx]),false));
		}
		
		public static void StartHub() {
			audioPlayer = new AudioPlayer("GlobalMusic");


			var source = audioPlayer.AddNewSimpleSource("0", 1);
			source.loop = true;

			audioPlayer.Play("0", AudioClipHelper.Load("audio/music/music_calm_tree_of_life"));
		}

		public static void Stop() {
			if (queue != null) {
				queue.Cancel();
			}
			
			audioPlayer.Drop();
		}

		private static void QueueOnFutureComplete(IFuture future) {
			// A cancelled future comes from Stop, so no next track is started.
			if (future.isCancelled) {
				return;
			}

			GetId();
			loadFuture = new LoadResourcesAsyncFuture<AudioClip>(musicList[currentIdx]);
			loadFuture
			.Run()
			.AddListener(f => {
				// The loaded clip is read from the field, then cleared once playback is queued.
				queue.Add(audioPlayer.Play("0", loadFuture.resource, false));
				loadFuture = null;
			});

		
		}

		private static void GetId() {
			// With fewer than two tracks there is nothing to vary, so index 0 is used.
			if (musicList.Count < 2) {
				currentIdx = 0;

			}
			else {
				// Draws again until the index differs from the current one, so no track plays
				// twice in a row. currentIdx starts at 0, so the first Start never picks the first
				// listed track.
				int idx = currentIdx;
				while (idx== currentIdx) {
					 idx = Random.Range(0, musicList.Count);
				}

				currentIdx = idx;
			}
		}
	}
}
