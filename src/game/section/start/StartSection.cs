/*
 * Runs the start scene. On the first run of the process it plays the logo, an intro video and the
 * disclaimer, waiting on each before the next. Then, on every run, it builds the start menu, fades
 * out the loading splash and starts looping menu music. Awake turns the splash image on and the
 * fade turns it off again.
 */
using System.Collections.Generic;
using Assets.game.common;
using Assets.game.common.audio;
using Assets.game.common.ui;
using Assets.game.future;
using Assets.game.section._base;
using Assets.game.section.start.ui;
using TalteRel.common.future;
using TalteRel.unityEngine.utils;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

namespace Assets.game.section.start {
	public class StartSection: SectionBase {
		private static IFuture future;
		private StartGameUI startGameUi;
		/// <summary>
		/// Static, so the intro sequence plays only once per process even when the start scene is
		/// entered again.
		/// </summary>
		private static bool fistRun = true;
		private AudioPlayer audioPlayer;

		private void Awake() {
			Splash(true);
		}

		public override void Init() {
			// Registers Start as the current section without loading a scene, since this scene is
			// already loaded.
			SectionSwitcher.Switch(Section.Start, false);
			Player.CleanPlayer();
			FutureUtils.Coroutine(C0).Run();
		}

		private IEnumerator<IFuture> C0() {
			if (fistRun) {
				fistRun = false;
				var logo = new SimpleSkipUI("prefab/logo/LazuriteLogo", CurrentCanvas.CanvasRect(), 5f);
				logo.Create();
				yield return new DroppableItemFuture(logo).Run();
				yield return FutureUtils.Wait(.1f).Run();
				GameObject.Find("!AudioSource").GetComponent<AudioSource>().volume = AudioPlayer.GetVolume(1);
				var vp = GameObject.Find("!VideoPlayer").GetComponent<VideoPlayer>();
				vp.Prepare();
				vp.Play();
				// The canvas is hidden while the video plays and shown again afterwards; the main
				// camera is then deactivated.
				CurrentCanvas.Canvas().SetActive(false);
				yield return new PlayVideoFuture(vp).Run();
				CurrentCanvas.Canvas().SetActive(true);
				Camera.main.gameObject.SetActive(false);
				yield return FutureUtils.Wait(.1f).Run();
				var d = new DisclaimerUI(CurrentCanvas.CanvasRect());
				d.Create();
				yield return new DroppableItemFuture(d).Run();
			}
			startGameUi = new StartGameUI(CurrentCanvas.CanvasTransform().Find("StartMenu").gameObject);
			SplashDissapear();
			audioPlayer = new AudioPlayer("music");
			var musicLoop = audioPlayer.AddNewSimpleSource("0");
			musicLoop.loop = true;
			var music = Resources.Load<AudioClip>("audio/music/Tightly_Strung_(loop)");
			// Music plays only when the clip resource loads.
			if (music != null) audioPlayer.Play("0", music, true);
		}

		private void Splash(bool enable) {
			var loadingSplash = GameObject.Find("_LoadingSplash");
			if (loadingSplash != null) loadingSplash.GetComponent<Image>().enabled = enable;
		}

		private void SplashDissapear() {
			var loadingSplash = GameObject.Find("_LoadingSplash");
			if (loadingSplash != null) {
				// Kept static so Drop can cancel the fade; when the fade completes, the splash
				// image is disabled.
				future = new UIAlphaFuture(loadingSplash.GetComponent<Image>(), 1).SetFrom(1).SetTo(0).Run().AddListener(f => {
					Splash(false);
				});
			}
		}

		public override void Drop() {
			if (future != null) future.Cancel();
			startGameUi.Drop();
			audioPlayer.Drop();
		}
	}
}
