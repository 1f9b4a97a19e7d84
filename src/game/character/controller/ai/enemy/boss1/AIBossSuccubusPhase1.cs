/*
 * Chase-and-shoot phase of the succubus boss. It keeps a search action running and arms the first
 * weapon at the WeaponPoint0 marker. Once a target is set, each Logic call faces it, approaches it
 * and attacks when the target is seen within attack distance. A timer created with a random delay
 * from nextSummonPeriod sets changePhase. The next Logic call then marks the phase done so the
 * controller switches to summoning.
 */
using Assets.game.character.controller.ai.common;
using Assets.game.character.controller.ai.common.actions;
using Assets.game.character.controller.ai.common.aiData;
using TalteRel.unityEngine;
using UnityEngine;
using Assets.game.util;

namespace Assets.game.character.controller.ai.enemy.boss1 {
	public class AIBossSuccubusPhase1 : AIPhaseBase {
		readonly AISuccubusDataDescription description;
		bool changePhase;

		public AIBossSuccubusPhase1(AIWorkObject data, AISuccubusDataDescription description) : base(data) {
			this.description = description;
			AddServiceAction(new AISearchTargetAction(data, this.description.findRange, 0.3f)); //ждем, когда появится цель
			Timer.Create(RandomUtil.Range(description.nextSummonPeriod), OnSummon, this, false);

			data.self.character.weapons.Equip(data.self.character.weapons.collection[0]);
			var pos = data.self.subCharacterView.mainObj.transform.Find("View/WeaponPoint0").localPosition;
			data.self.subCharacterView.weapon1Pos = pos;
		}

		private void OnSummon() {
			changePhase = true;
		}

		#region Logic
		public override void Logic() {
			//summon
			if(changePhase) {
				isDone = true;
				return;
			}

			if(data.target != null) {
				data.SetCurrentDirectionToTarget(this);
				if(AIUtils.SeeTargetInRange(data.self, data.target, this.description.attackDistance)) {
					// Attacks and waits are queued only when NearestMove returns false. Because
					// they are interrupts, Logic is not called again until they finish, so each
					// one pauses the chase.
					if(!AIUtils.NearestMove(this.description, data, data.startLocation, this, true, true))
						AddInterruptAction(new AIAttackAnimationAction(data, RandomUtil.Range(this.description.attackTimeRange)));
				} else {
					if(!AIUtils.NearestMove(this.description, data, data.startLocation, this, true, false))
						AddInterruptAction(new AIWaitAction(0.3f));
				}
			}
		}
		#endregion
	}
}
