/*
 * Teleport-strike phase. It arms the second weapon and runs a coroutine that plays one
 * summon-animation cycle. The boss then becomes intangible by disabling its collider and body
 * collider. It fades out, moves to a random point around the target, fades back in, gets its
 * colliders back and plays one attack animation. When the coroutine's future finishes, the
 * listener restores the colliders and white colour and marks the phase done; this also covers the
 * case with no target, where the coroutine ends immediately.
 */
using System.Collections.Generic;
using Assets.game.character.controller.ai.common;
using Assets.game.character.controller.ai.common.actions;
using Assets.game.character.controller.ai.common.aiData;
using Assets.game.character.controller.ai.common.future;
using Assets.game.component.animation;
using Assets.game.future;
using TalteRel.common.future;
using TalteRel.unityEngine.utils;
using UnityEngine;

namespace Assets.game.character.controller.ai.enemy.boss1 {
	internal class AIBossSuccubusPhase3 : AIPhaseBase {
		readonly AISuccubusDataDescription description;
		readonly IFuture coroutine;

		public AIBossSuccubusPhase3(AIWorkObject data, AISuccubusDataDescription description) : base(data) {
			data.self.character.weapons.Equip(data.self.character.weapons.collection[1]);
			this.description = description;

			coroutine = FutureUtils.Coroutine(C0).Run().AddListener(f => {
				Spirit(false);
				isDone = true;
				data.self.subCharacterView.bodySpriteRenderer.color = Color.white;
			});
		}

		/// <summary>
		/// Spirit(true) turns off both colliders, and Spirit(false) turns them back on.
		/// </summary>
		void Spirit(bool enable) {
			data.self.subCharacterView.collider.enabled = !enable;
			data.self.subCharacterView.bodyColliderObj.SetActive(!enable);
		}

		private IEnumerator<IFuture> C0() {
			if(data.target == null) yield break;

			var animator = data.self.subCharacterView.GetAnimator<SuccubusCustomAnimator>();
			animator.summon = true;
			animator.SetAnimatorSpeed(1);
			var act = new AIWaitAnimationAction(data, 1, false);
			AddInterruptAction(act);
			yield return new AIActionFuture(act).Run();
			animator.summon = false;

			Spirit(true);
			yield return new SpriteAlphaFuture(data.self.subCharacterView.bodySpriteRenderer, 1, 0, 1).Run();
			// The integer Random.Range excludes its upper bound, so the argument is 9 to 17 and
			// the chosen index always lies within positions.
			List<Vector2> positions = AIUtils.GetPositionsAround(data.target.GetPosition(), UnityEngine.Random.Range(9, 18));
			data.self.SetPosition(positions[UnityEngine.Random.Range(0, positions.Count)]);
			yield return new SpriteAlphaFuture(data.self.subCharacterView.bodySpriteRenderer, 0, 1, 0.5f).Run();

			Spirit(false);
			var attack = new AIAttackAnimationAction(data, 0.5f);
			AddInterruptAction(attack);
			yield return new AIActionFuture(attack).Run();
		}

		public override void Logic() {
		}

		#region Bugfix
		public override void Drop() {
			if(dropped) return;
			// coroutine is assigned on every constructor path, so it is cancelled here without a
			// null check.
			coroutine.Cancel();
			base.Drop();
		}
		#endregion
	}
}
