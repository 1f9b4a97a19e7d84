/*
 * Service actions search for a target, attack it with no time limit and aim at it within
 * attackDistance, while Logic handles walking. Each Logic call that has a target queues an
 * interrupt move to a random point at a random distance from that target.
 */
using Assets.game.character.controller.ai.common;
using Assets.game.character.controller.ai.common.actions;
using Assets.game.character.controller.ai.common.aiData;
using Assets.game.util;
using TalteRel.common;
using UnityEngine;

namespace Assets.game.character.controller.ai.enemy.moveAndShot
{
    public class AIMoveAndShotPhase : AIPhaseBase
    {
        private readonly AIWorkObjectDescription description;

        public AIMoveAndShotPhase(AIWorkObject data, RawNode node) : base(data)
        {
            description = new AIWorkObjectDescription(node);
            AddServiceAction(new AISearchTargetAction(data, description.findRange));
            AddServiceAction(new AIAttackAction(data, float.MaxValue, description.attackDistance, true));
            AddServiceAction(new AIAimAction(data, description.attackDistance));
        }

        private void Move()
        {
            var distanceFromPlayer = RandomUtil.Range(description.distanceFromPlayerRange);
            var destinationPoint = AIUtils.GetPointNearTarget(data.target, distanceFromPlayer);
            var action = new AIMoveAction(data, destinationPoint, description.speed, description.moveInDirection);
            action.SetMaxDistanceFromDestinationPoint(description.maxPlayerDistanceFromDestinationPoint);
            // Queued as an interrupt action, unlike the melee phase's plain action; the fat and
            // robot champion phases inherit this movement.
            AddInterruptAction(action);
        }

        public override void Logic()
        {
            if (data.target != null)
            {
                Move();
            }
        }
    }
}
