/*
 * Drives moves between the game's sections through one static state machine that starts at None.
 * Each section is registered with an enter handler and a leave handler. The enter handler loads
 * the scene of the same name only when the caller asked for a load. The leave handler drops the
 * current SectionBase and returns a future that unloads unused assets. Leaving GamePlay also
 * empties the global object pool and the resource cache before unloading.
 */
using System.Collections.Generic;
using Assets.game.common;
using Assets.game.common.pool;
using Assets.game.future;
using Assets.game.section._base;
using TalteRel.common;
using TalteRel.common.future;
using TalteRel.unityEngine.utils;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Assets.game.section {
	public static class SectionSwitcher {
		/// <summary>
		/// Shared by all callers; every section is registered once in the static constructor,
		/// before any Switch can run.
		/// </summary>
		private static readonly StateMachine<Section> stateMachine = new StateMachine<Section>(Section.None);
		static SectionSwitcher() {
			stateMachine.Add(Section.None, null, null);
			stateMachine.Add(Section.GamePlay, OnGamePlayEnter, OnGamePlayLeave);
			stateMachine.Add(Section.Perks, OnPerksEnter, OnPerksLeave);
			stateMachine.Add(Section.Start, OnStartEnter, OnStartLeave);
			stateMachine.Add(Section.Comix, OnComixEnter, OnComixLeave);
			stateMachine.Add(Section.EndGame, OnEndGameEnter, OnEndGameLeave);
		}
		/// <summary>
		/// Set by each Switch and read by the enter handlers, so it has to be assigned before
		/// SetState; StartSection passes false because its scene is already loaded.
		/// </summary>
		private static bool loadScene;

		public static void Switch(Section section, bool load = false, object obj = null) {
			loadScene = load;
			// The enter handlers here take obj but do not read it.
			stateMachine.SetState(section, obj);
		}
		
		private static void LoadScene(string name) {
			SceneManager.LoadScene(name);
		}

		private static void OnEndGameEnter(object obj) {
			if (loadScene) LoadScene("EndGame");
		}

		private static IFuture OnEndGameLeave() {
			SectionBase.current.Drop();
			return new UnityAsyncOperationFuture(Resources.UnloadUnusedAssets()).Run();
		}

		private static void OnComixEnter(object obj) {
			if (loadScene) LoadScene("Comix");
		}

		private static IFuture OnComixLeave() {
			SectionBase.current.Drop();
			return new UnityAsyncOperationFuture(Resources.UnloadUnusedAssets()).Run();
		}

		private static void OnStartEnter(object obj) {
			if (loadScene) LoadScene("Start");
		}

		private static IFuture OnStartLeave() {
			SectionBase.current.Drop();
			return new UnityAsyncOperationFuture(Resources.UnloadUnusedAssets()).Run();
		}

		private static void OnPerksEnter(object obj) {
			if (loadScene) LoadScene("Perks");
		}

		private static IFuture OnPerksLeave() {
			SectionBase.current.Drop();
			return new UnityAsyncOperationFuture(Resources.UnloadUnusedAssets()).Run();
		}

		private static void OnGamePlayEnter(object obj) {
			if (loadScene) LoadScene("GamePlay");
		}

		private static IFuture OnGamePlayLeave() {
			return FutureUtils.Coroutine(C1).Run();
		}

		/// <summary>
		/// Clears the pool again and again, waiting 0.1 between tries, until pools is empty; only
		/// then it clears ResCache and unloads unused assets. That ordering is why this leave
		/// handler is a coroutine rather than a single future.
		/// </summary>
		private static IEnumerator<IFuture> C1() {
			SectionBase.current.Drop();
			while (true) {
				GlobalGameObjectPool.Clear();
				if (GlobalGameObjectPool.pools.Count > 0) yield return FutureUtils.Wait(.1f).Run();
				else break;
			}
			ResCache.Clear();
			yield return new UnityAsyncOperationFuture(Resources.UnloadUnusedAssets()).Run();
		}
	}
}
