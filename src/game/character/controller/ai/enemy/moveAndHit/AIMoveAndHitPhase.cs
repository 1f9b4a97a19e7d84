/*
 * Drives a melee enemy that keeps walking to random points near its target and hits it when close.
 * A service action finds the target. Each Logic call with a living target faces it, starts a melee
 * attack action when within attackDistance and none is running, and starts a new move when the
 * previous one is absent or done. The attackAction and moveAction fields hold the last action of
 * each kind, so their isDone flags decide whether a new one is created.
 */
using Assets.game.character.controller.ai.common;
using Assets.game.character.controller.ai.common.actions;
using Assets.game.character.controller.ai.common.aiData;
using TalteRel.common;
using UnityEngine;

namespace Assets.game.character.controller.ai.enemy.moveAndHit
{
    public class AIMoveAndHitPhase : AIPhaseBase
    {
        private readonly AIMoveAndHitDataDescription rawData;
        private AIMeleeAttackAction attackAction;

        private AIMoveAction moveAction;

        public AIMoveAndHitPhase(AIWorkObject data, RawNode node) : base(data)
        {
            rawData = new AIMoveAndHitDataDescription(node);
            AddServiceAction(new AISearchTargetAction(data, rawData.findRange));
        }

        private bool Move()
        {
            return moveAction != null && !moveAction.isDone;
        }

        private bool Attack()
        {
            return attackAction != null && !attackAction.isDone;
        }

        private void MoveTo()
        {
            // Float Random.Range picks any distance between the two bounds, e.g. 2 and 4 gives a
            // value from 2 to 4; the range array needs at least two entries.
            var distanceFromPlayer = Random.Range(rawData.distanceFromPlayerRange[0], rawData.distanceFromPlayerRange[1]);
            var destinationPoint = AIUtils.GetPointNearTarget(data.target, distanceFromPlayer);
            moveAction = new AIMoveAction(data, destinationPoint, rawData.speed, rawData.moveInDirection);
            moveAction.SetMaxDistanceFromDestinationPoint(rawData.maxPlayerDistanceFromDestinationPoint);
            AddAction(moveAction);
        }

        public override void Logic()
        {
            if (data.target == null || data.target.character.subCharacter.health.died)
            {
                return;
            }

            data.SetCurrentDirectionToTarget(this);
            var distance = Vector2.Distance(data.target.GetPosition(), data.walker.position);
            if (distance <= rawData.attackDistance && !Attack())
            {
                attackAction = new AIMeleeAttackAction(data, float.MaxValue, rawData.damageType, rawData.damage,
                    rawData.attackCooldown, rawData.effect);
                AddAction(attackAction);
            }

            if (!Move())
            {
                MoveTo();
            }
        }
    }
}
