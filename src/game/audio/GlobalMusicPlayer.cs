/*
 * Plays a level's music tracks as looping sources and crossfades between them by how many enemies
 * are attacking. Start drops any earlier run, starts one inactive looping source per track, and
 * builds a list of enemy limits sorted from high to low. A timer set to checkTime calls
 * CheckCondition, which picks the track and marks sources to fade in or out. The per-frame Update
 * applies those fades using fadeTime. Stop does nothing until Start has created the player.
 */
using System.Collections.Generic;
using Assets.game.character.controller.ai;
using Assets.game.common.audio;
using Assets.game.description.music;
using TalteRel.unityEngine;
using TalteRel.unityEngine.loop;
using TalteRel.unityEngine.transit;
using UnityEngine;
namespace Assets.game.audio {
	public static class GlobalMusicPlayer {

		/// <summary>
		/// Sorts by key in descending order, so the largest enemy limit comes first.
		/// </summary>
		internal class MusicComparer : IComparer<KeyValuePair<int, MusicTrackData>> {
			public int Compare(KeyValuePair<int, MusicTrackData> x, KeyValuePair<int, MusicTrackData> y) {
				if (x.Key < y.Key)  return 1;
				if (x.Key > y.Key) return -1; 
				return 0;
			}
		}
	
		/// <summary>
		/// state 1 means fading in, -1 fading out, and 0 steady; volumeMod runs from 0 to 1 and
		/// scales the base volume.
		/// </summary>
		internal class AudioState {
			public int state;
			public float volumeMod = 1;
		}

		private static readonly Dictionary<AudioSource, AudioState> audioSourceDatas = new Dictionary<AudioSource, AudioState>();
		private static readonly List<KeyValuePair<int, MusicTrackData>> reverseList = new List<KeyValuePair<int, MusicTrackData>>();

		private static AudioPlayer audioPlayer;
		private static MusicLevelData currentData;
		private static Timer timer;
		private static string lastKey;
		private static float fadeTime;
		private static LoopTransit loopTransit;

		public static void Stop() {
			if (audioPlayer!=null) {
				audioSourceDatas.Clear();
				reverseList.Clear();
				timer.Drop();
				audioPlayer.Drop();
				loopTransit.Drop();
				lastKey = null;
			}
		}

		public static void Start(MusicLevelData musicLevelData, float checkTime, float fadeTime) {
			Stop();
			loopTransit = new LoopTransit();
			loopTransit.LoopOn(Loops.UPDATE, Update);
			audioPlayer = new AudioPlayer("GlobalMusic");
			timer = Timer.Create(checkTime, CheckCondition, null, false);
			currentData = musicLevelData;
			GlobalMusicPlayer.fadeTime = fadeTime;
			foreach (var keyValuePair in currentData.musicTracks) {
				var source = audioPlayer.AddNewSimpleSource(keyValuePair.Key, 1);
				source.loop = true;
				audioSourceDatas.Add(source, new AudioState());

				// A limit of zero or less means no upper bound, so that track is still allowed at
				// any enemy count.
				int max = keyValuePair.Value.limit<=0?int.MaxValue: keyValuePair.Value.limit;
				reverseList.Add(new KeyValuePair<int, MusicTrackData>(max, keyValuePair.Value));

				// Each track starts playing right away and is then deactivated, so a later fade-in
				// only has to reactivate its source.
				audioPlayer.Play(keyValuePair.Key, AudioClipHelper.Load(keyValuePair.Value.track));
				source.gameObject.SetActive(false);
			}
			reverseList.Sort(new MusicComparer());
			CheckCondition();
		}

		private static void Update() {
			foreach (var a in audioSourceDatas) {
				// The method returns after touching the first fading-out source, so fade-ins wait
				// until that fade-out reaches zero. With fadeTime 2 the volume falls by 0.5 per
				// second and takes 2 seconds.
				if (a.Value.state<0) {
					a.Value.volumeMod-= (1/ fadeTime)*Time.deltaTime;
					if (a.Value.volumeMod <= 0) {
						a.Key.gameObject.SetActive(false);
						a.Value.volumeMod = 0;
						a.Value.state = 0;
					}
					a.Key.volume = AudioPlayer.GetVolume(1) * a.Value.volumeMod;
					return;
				}
			}
			foreach (var a in audioSourceDatas) {
				if (a.Value.state>0) {
					a.Key.gameObject.SetActive(true);
					a.Value.volumeMod += (1 / fadeTime) * Time.deltaTime;
					if (a.Value.volumeMod >= 1) {
						a.Value.volumeMod = 1;
						a.Value.state = 0;
					}
					a.Key.volume = AudioPlayer.GetVolume(1) * a.Value.volumeMod;
				}
			}
		}

		private static void CheckCondition() {
			int enemies = AIUtils.GetAttackingEnemies();
			MusicTrackData needPlay=null;
			foreach (var a in reverseList) {
				// The list runs from high to low limit and the last match wins, so this picks the
				// smallest limit still above the enemy count. For limits 3, 8 and unlimited with 5
				// enemies, the matches are unlimited and then 8, so the limit-8 track plays.
				if (enemies<a.Key) {
					needPlay = a.Value;
				}
			}
			// On the first check there is no current track, so the chosen one only fades in.
			if (string.IsNullOrEmpty(lastKey)&&needPlay!=null) {
				lastKey = needPlay.id;
				AudioSource currentSources = audioPlayer.GetSource(needPlay.id).source;
				audioSourceDatas[currentSources].state = 1;
			}
			else {
				if (needPlay != null && needPlay.id != lastKey) {
					AudioSource currentSources = audioPlayer.GetSource(needPlay.id).source;
					// The new track restarts from its beginning while the old one fades out.
					currentSources.time = 0;
					AudioSource lastSources= audioPlayer.GetSource(lastKey).source;
					audioSourceDatas[currentSources].state = 1;
					audioSourceDatas[lastSources].state = -1;
					lastKey = needPlay.id;
				}
			}
		}

	}
}
