using System.Collections.Generic;
using Assets.game;
using TalteRel.unityEngine.transit;
using TalteRel.unityEngine.utils;
using UnityEngine;

namespace TalteRel.unityEngine.loop {
	/// <summary>
	/// Drives every loop from the engine's frame callbacks and steps the physics each fixed update
	/// (AppStart turns Unity's own stepping off). Created on first use on its own GameObject that
	/// survives scene loads. Before a loop's transits run, the actions queued for it in SyncHelper
	/// run.
	/// </summary>
	public class LoopRunner : MonoBehaviour {
		private static LoopRunner instance;

		private readonly SortedDictionary<int, List<LoopTransit>> loops = new SortedDictionary<int, List<LoopTransit>>();

		public static void Add(int loopType, LoopTransit transit) {
			if (instance == null) {
				GameObject go = new GameObject("LoopRunner");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<LoopRunner>();
			}

			List<LoopTransit> list;

			if (!instance.loops.TryGetValue(loopType, out list)) {
				list = new List<LoopTransit>();
				instance.loops.Add(loopType, list);
			}

			list.Add(transit);
		}

		public static void Remove(int loopType, LoopTransit transit) {
			List<LoopTransit> list;

			if (instance != null && instance.loops.TryGetValue(loopType, out list)) {
				list.Remove(transit);
			}
		}

		private void Update() {
			Run(Loops.UPDATE);

			foreach (int loopType in new List<int>(loops.Keys)) {
				if (loopType != Loops.UPDATE && loopType != Loops.LATE_UPDATE && loopType != Loops.LEGACY_GUI) {
					Run(loopType);
				}
			}
		}

		private void FixedUpdate() {
			Physics2D.Simulate(Time.fixedDeltaTime);
		}

		private void LateUpdate() {
			Run(Loops.LATE_UPDATE);
		}

		private void OnGUI() {
			Run(Loops.LEGACY_GUI);
		}

		private void OnApplicationQuit() {
			GEvent.Call(GameLoop.EVENT_APP_QUIT);
		}

		/// <summary>
		/// Runs over a copy, so transits added during the run start next frame; one removed during
		/// the run is skipped.
		/// </summary>
		private void Run(int loopType) {
			SyncHelper.Process(loopType);

			List<LoopTransit> list;

			if (!loops.TryGetValue(loopType, out list)) {
				return;
			}

			foreach (LoopTransit transit in list.ToArray()) {
				if (list.Contains(transit)) {
					transit.Tick(loopType);
				}
			}
		}
	}
}
