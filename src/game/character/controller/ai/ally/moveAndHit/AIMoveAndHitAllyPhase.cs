/*
 * Melee ally behaviour. Service actions search for targets and keep the ally near its owner. Each
 * tick with a live target the ally faces it, starts a melee attack within attackDistance, and
 * otherwise walks to a random point around it. The moveAction and attackAction fields hold the
 * latest actions, so a new one is queued only once the previous one is done.
 */
using Assets.game.character.controller.ai.common.actions;
using Assets.game.character.controller.ai.common;
using Assets.game.character.controller.ai.common.aiData;
using Assets.game.character.controller.ai.enemy.moveAndHit;
using TalteRel.common;
using UnityEngine;

namespace Assets.game.character.controller.ai.ally.moveAndHit
{
    public class AIMoveAndHitAllyPhase : AIPhaseBase
    {
        readonly AIMoveAndHitDataDescription rawData;
        AIMeleeAttackAction attackAction;
        AIMoveAction moveAction;

        public AIMoveAndHitAllyPhase(AIWorkObject data, RawNode node) : base(data)
        {
            rawData = new AIMoveAndHitDataDescription(node);

            AddServiceAction(new AISearchTargetAction(data, rawData.findRange, 0.3f));
            // The upper bound of distanceFromPlayerRange is used as the leash distance from the
            // owner.
            var stayNearAction = new AIStayNearAction(data, rawData.distanceFromPlayerRange[1]);
            stayNearAction.moveToOwner += StayNearOnMoveTo;
            AddServiceAction(stayNearAction);
        }
        /// <summary>
        /// The owner is followed only when the ally is neither moving nor attacking: it aims 0.5
        /// from the owner and accepts arriving within 0.8.
        /// </summary>
        private void StayNearOnMoveTo()
        {
            if (!Move() && !Attack())
            {
                MoveTo(data.owner, .5f, .8f);
            }
        }

        private void MoveTo(CharacterView target, float radius, float destPoint)
        {
            Vector2 point = AIUtils.GetPointNearTarget(target, radius);

            moveAction = new AIMoveAction(data, point, rawData.speed, rawData.moveInDirection);
            moveAction.SetMaxDistanceFromDestinationPoint(destPoint);

            AddAction(moveAction);
        }

        private bool Attack()
        {
            return attackAction != null && !attackAction.isDone;
        }

        private bool Move()
        {
            return moveAction != null && !moveAction.isDone;
        }

        public override void Logic()
        {
            // следить за целью
            if (data.target != null && !data.target.character.subCharacter.health.died)
            {
                data.SetCurrentDirectionToTarget(this);

                if (Vector2.Distance(data.target.GetPosition(), data.walker.position) <= rawData.attackDistance)
                {
                    if (!Attack())
                    {
                        attackAction = new AIMeleeAttackAction(data, float.MaxValue, rawData.damageType, rawData.damage, rawData.attackCooldown, rawData.effect);
                        AddAction(attackAction);
                    }
                }

                // An attack queued just above makes Attack() true, so the ally does not also start
                // moving in the same tick.
                if (!Move() && !Attack())
                {
                    // The radius is picked between the two range bounds each time, so the approach
                    // point varies from move to move.
                    float distanceFromPlayer = Random.Range(rawData.distanceFromPlayerRange[0], rawData.distanceFromPlayerRange[1]);

                    MoveTo(data.target, distanceFromPlayer, rawData.maxPlayerDistanceFromDestinationPoint);
                }
            }
        }
    }
}
