/*
 * Boss-three phase that equips weapon 1 and stands still firing through standing search and attack
 * service actions. A timer set to the given time marks it done, and Logic is empty.
 */
using Assets.game.character.controller.ai.common;
using Assets.game.character.controller.ai.common.actions;
using Assets.game.character.controller.ai.common.aiData;
using Assets.game.character.subCharacter;
using Assets.game.description;
using Assets.game.manager;
using Assets.game.util;
using TalteRel.common.future;
using TalteRel.unityEngine;
using TalteRel.unityEngine.utils;
using UnityEngine;

namespace Assets.game.character.controller.ai.enemy.boss3 {
    class AIBoss3Phase2 : AIPhaseBase {
        private AIBoss3DescriptionData description;

        public AIBoss3Phase2(AIWorkObject data, AIBoss3DescriptionData description, float time) : base(data) {
            data.self.character.weapons.Equip(data.self.character.weapons.collection[1]);
            this.AddServiceAction(new AISearchTargetAction(data, description.findRange, 0.3f));
            this.AddServiceAction(new AIAttackAction(data, float.MaxValue, description.attackDistance, true));
            // time is the phasesTiming entry the controller handed to this phase.
            Timer.Create(time, () => {
                this.isDone = true;
            }, this, true);
        }

        public override void Logic() {
            
        }
    }
}
