/*
 * Boss-two phase that equips weapon 2, stands still and fires through standing search and attack
 * service actions, and marks itself done after 8 seconds. Logic is empty, so no movement is ever
 * queued and the phase length does not come from the description.
 */
using Assets.game.character.controller.ai.common;
using Assets.game.character.controller.ai.common.actions;
using Assets.game.character.controller.ai.common.aiData;
using Assets.game.character.subCharacter;
using Assets.game.effect.behaviour.character.fast;
using Assets.game.future;
using Assets.game.manager;
using Assets.game.util;
using TalteRel.common.future;
using TalteRel.unityEngine;
using TalteRel.unityEngine.loop;
using TalteRel.unityEngine.utils;
using UnityEngine;

namespace Assets.game.character.controller.ai.enemy.boss2 {
    class AIBoss2Phase2 : AIPhaseBase {
        private AIBoss2DataDescription description;

        public AIBoss2Phase2(AIWorkObject data, AIBoss2DataDescription description) : base(data) {
            data.self.character.weapons.Equip(data.self.character.weapons.collection[2]);
            this.description = description;
            this.AddServiceAction(new AISearchTargetAction(data, description.findRange, 0.3f));
            this.AddServiceAction(new AIAttackAction(data, float.MaxValue, description.attackDistance, true));
            // The duration is the literal 8, unlike the other phases, which take their time from a
            // parameter or the description.
            Timer.Create(8, this.StopPhase, this, true);
        }

        private void StopPhase() {
            this.isDone = true;
        }

        /// <summary>
        /// Empty on purpose: the service actions added in the constructor do all the work.
        /// </summary>
        public override void Logic() {
            
        }
    }
}
