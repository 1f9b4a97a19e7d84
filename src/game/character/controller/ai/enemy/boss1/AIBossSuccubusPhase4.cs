/*
 * Charged-attack phase. It arms the third weapon at the WeaponPoint1 marker and runs a coroutine
 * that shows the charge effect. The summon animation then plays at 1.5× speed for weapon2Cycles
 * cycles while an AIAttackAction runs beside it. Once the animation action is done, the attack is
 * removed and the animator is reset. When the coroutine's future finishes, the listener hides the
 * effect, clears the summon flag and marks the phase done; this also happens at once when there is
 * no target.
 */
using System.Collections.Generic;
using Assets.game.character.controller.ai.common;
using Assets.game.character.controller.ai.common.actions;
using Assets.game.character.controller.ai.common.aiData;
using Assets.game.character.controller.ai.common.future;
using Assets.game.component.animation;
using TalteRel.common.future;
using TalteRel.unityEngine.utils;

namespace Assets.game.character.controller.ai.enemy.boss1 {
	internal class AIBossSuccubusPhase4 : AIPhaseBase {
		readonly IFuture coroutine;
		readonly AISuccubusDataDescription description;

		public AIBossSuccubusPhase4(AIWorkObject data, AISuccubusDataDescription description) : base(data) {
			data.self.character.weapons.Equip(data.self.character.weapons.collection[2]);
			var pos = data.self.subCharacterView.mainObj.transform.Find("View/WeaponPoint1").localPosition;
			data.self.subCharacterView.weapon1Pos = pos;
			this.description = description;

			coroutine = FutureUtils.Coroutine(C0).Run().AddListener(f => {
				data.self.subCharacterView.GetAnimator<SuccubusCustomAnimator>().summon = false;
				data.self.subCharacterView.mainObj.transform.Find("View/SuccubusCharge").gameObject.SetActive(false);
				isDone = true;
			});
		}

		private IEnumerator<IFuture> C0() {
			if(data.target == null) yield break;
			data.self.subCharacterView.mainObj.transform.Find("View/SuccubusCharge").gameObject.SetActive(true);

			var animator = data.self.subCharacterView.GetAnimator<SuccubusCustomAnimator>();
			animator.SetAnimatorSpeed(1.5f);
			animator.summon = true;
			var summonAnimation = new AIWaitAnimationAction(data, this.description.weapon2Cycles, false);
			var attack = new AIAttackAction(data, 100, 100, false);
			// Both go in the normal action list, not the interrupt list, so they update together
			// every tick, with the attack first.
			AddAction(attack);
			AddAction(summonAnimation);

			yield return new AIActionFuture(summonAnimation).Run();
			// The attack would otherwise stay in the list; RemoveAction ends and drops it as soon
			// as the animation action reports done.
			RemoveAction(attack);

			animator.SetAnimatorSpeed(1);
			animator.summon = false;
		}

		public override void Logic() {
		}

		#region Bugfix
		public override void Drop() {
			if(dropped) return;
			if(coroutine != null) coroutine.Cancel();
			base.Drop();
		}
		#endregion
	}
}
