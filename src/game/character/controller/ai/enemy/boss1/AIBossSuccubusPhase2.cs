/*
 * Summon phase. When enough characters with the summoned id already exist (count ≥ summonLimit),
 * the phase is done at once. Otherwise the constructor starts a coroutine that shows the summon
 * effect and plays the summon animation at double speed for a random number of cycles, spawning
 * one monster per cycle. Monsters spawn at points around the boss while any are left, then at the
 * boss itself. When the coroutine's future finishes, the listener clears the summon flag and
 * effect and marks the phase done. Logic is empty, so all work runs through the interrupt action.
 */
using System;
using System.Collections.Generic;
using Assets.game.character.controller.ai.common;
using Assets.game.character.controller.ai.common.actions;
using Assets.game.character.controller.ai.common.aiData;
using Assets.game.character.controller.ai.common.future;
using Assets.game.common.audio;
using Assets.game.component.animation;
using TalteRel.common.future;
using TalteRel.unityEngine.utils;
using Assets.game.manager;
using UnityEngine;
using Assets.game.util;

namespace Assets.game.character.controller.ai.enemy.boss1 {
	internal class AIBossSuccubusPhase2 : AIPhaseBase {
		readonly IFuture coroutine;
		readonly AISuccubusDataDescription description;

		public AIBossSuccubusPhase2(AIWorkObject data, AISuccubusDataDescription description) : base(data) {
			// This early return leaves coroutine and description unset, which is why
			// OnLooseControl and Drop test coroutine for null.
			if(CharacterManager.GetCountWithId(description.summonedMonster) >= description.summonLimit) {
				isDone = true;
				return;
			}

			this.description = description;

			coroutine = FutureUtils.Coroutine(C0).Run().AddListener(f => {
				data.self.subCharacterView.GetAnimator<SuccubusCustomAnimator>().summon = false;
				data.self.subCharacterView.mainObj.transform.Find("View/SuccubusSummon").gameObject.SetActive(false);
				isDone = true;
			});
		}

		private IEnumerator<IFuture> C0() {
			data.self.subCharacterView.mainObj.transform.Find("View/SuccubusSummon").gameObject.SetActive(true);
			List<Vector2> positions = AIUtils.GetPositionsAround(data.self.GetPosition(), 3);
			var animator = data.self.subCharacterView.GetAnimator<SuccubusCustomAnimator>();
			animator.summon = true;
			animator.SetAnimatorSpeed(2);

			// Above difficulty 0 both ends of the count are halved by integer division and floored
			// at 1, so {3, 5} becomes {1, 2} and {1, 1} stays {1, 1}.
			int[] mCount = { this.description.summonMonsterCount[0], this.description.summonMonsterCount[1] };
			if(Player.gameDifficulty > 0) {
				mCount[0] = Mathf.Max(1, mCount[0] / 2);
				mCount[1] = Mathf.Max(1, mCount[1] / 2);
			}
			var count = RandomUtil.Range(mCount, true);
			var act = new AIWaitAnimationAction(data, count, false);

			void playSoundAndSpawn() { 
				if(!string.IsNullOrEmpty(data.self.character.subCharacter.characterData.damageSound)) {
					var sound = AudioClipHelper.RepoFind(data.self.character.subCharacter.characterData.damageSound);
					data.self.subCharacterView.audioPlayer.Play("0", sound, true);
				}

				// Each spawn uses up the first remaining point, and a mark effect is created at
				// the same place.
				if(positions.Count > 0) {
					SpawnUtil.Spawn(this.description.summonedMonster, data.self.character.layer, positions[0]);
					FXUtil.Create("prefab/FX/mark", 1, positions[0], SpriteUtil.LAYER_TILE, 100, null);
					positions.RemoveAt(0);
				} else {
					SpawnUtil.Spawn(this.description.summonedMonster, data.self.character.layer, data.self.GetPosition());
					FXUtil.Create("prefab/FX/mark", 1, data.self.GetPosition(), SpriteUtil.LAYER_TILE, 100, null);
				}
			}

			// The spawn is attached to the wait action's onEachCycle event. The action goes in as
			// an interrupt, so it blocks the phase's other action updates until it is done.
			act.onEachCycle += playSoundAndSpawn;
			AddInterruptAction(act);
			yield return new AIActionFuture(act).Run();

			animator.SetAnimatorSpeed(1);
		}

		public override void Logic() {
		}

		#region Bugfix
		public override void OnLooseControl() {
			if(coroutine != null) coroutine.Cancel();
			base.OnLooseControl();
		}

		public override void Drop() {
			if(dropped) return;
			if(coroutine != null) coroutine.Cancel();
			base.Drop();
		}
		#endregion
	}
}
