/*
 * Boss-three phase that equips weapon 0 and shoots through standing search and attack service
 * actions. Whenever there is a target, it queues a move to a point near that target, at a distance
 * drawn from distanceFromPlayerRange. A timer set to the time passed in by the controller marks
 * the phase done.
 */
using Assets.game.character.controller.ai.common;
using Assets.game.character.controller.ai.common.actions;
using Assets.game.character.controller.ai.common.aiData;
using Assets.game.manager;
using Assets.game.util;
using TalteRel.unityEngine;
using UnityEngine;

namespace Assets.game.character.controller.ai.enemy.boss3 {
    public class AIBoss3Phase1 : AIPhaseBase{
        private readonly AIBoss3DescriptionData description;

        public AIBoss3Phase1(AIWorkObject data , AIBoss3DescriptionData description, float time) : base(data) {
            data.self.character.weapons.Equip(data.self.character.weapons.collection[0]);
            this.description = description;

            this.AddServiceAction(new AISearchTargetAction(data, description.findRange, 0.3f));
            this.AddServiceAction(new AIAttackAction(data, float.MaxValue, description.attackDistance, true));
            Timer.Create(time, () => {
                this.isDone = true;
            }, this, true);
        }

        private void Move() {
            // For a range of [2, 4] the distance is drawn from that span, and the move is capped
            // by maxPlayerDistanceFromDestinationPoint.
            float distance = RandomUtil.Range(this.description.distanceFromPlayerRange);
            Vector2 nextPoint = AIUtils.GetPointNearTarget(this.data.target, distance);
            AIMoveAction action = new AIMoveAction(this.data, nextPoint, this.description.speed, this.description.moveInDirection);
            action.SetMaxDistanceFromDestinationPoint(this.description.maxPlayerDistanceFromDestinationPoint);
            this.AddInterruptAction(action);
        }

        /// <summary>
        /// There is no distance check, so a move is queued on every Logic call while a target
        /// exists.
        /// </summary>
        public override void Logic() {
            if (this.data.target != null) {
                this.Move();
            }
        }
    }
}
