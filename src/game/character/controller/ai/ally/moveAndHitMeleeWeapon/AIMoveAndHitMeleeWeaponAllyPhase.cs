/*
 * Ally that fights through a weapon-based AIAttackAction kept as a service action, alongside
 * target search and staying near the owner. When the attack reports true, a running move is
 * removed. While a live target exists and the ally is neither moving nor firing, it walks to a
 * point on the circle of attackDistance around the target. The owner is followed under the same
 * idle condition.
 */
using Assets.game.character.controller.ai.common;
using Assets.game.character.controller.ai.common.aiData;
using Assets.game.character.controller.ai.common.actions;
using TalteRel.common;
using UnityEngine;

namespace Assets.game.character.controller.ai.ally.moveAndHitMeleeWeapon
{
    public class AIMoveAndHitMeleeWeaponAllyPhase : AIPhaseBase
    {
        readonly AIWorkObjectDescription rawData;
        readonly AIAttackAction attackAction;
        AIMoveAction moveAction;

        public AIMoveAndHitMeleeWeaponAllyPhase(AIWorkObject data, RawNode node) : base(data)
        {
            rawData = new AIWorkObjectDescription(node);

            AddServiceAction(new AISearchTargetAction(data, rawData.findRange, 0.3f));
            attackAction = new AIAttackAction(data, float.MaxValue, rawData.attackDistance, true);
            attackAction.onAttack += OnAttack;
            AddServiceAction(attackAction);
            var stayNearAction = new AIStayNearAction(data, rawData.distanceFromPlayerRange[1]);
            stayNearAction.moveToOwner += StayNearOnMoveTo;
            AddServiceAction(stayNearAction);
        }

        /// <summary>
        /// A true report while moving removes the move action, so the ally stops moving when the
        /// attack reports true.
        /// </summary>
        private void OnAttack(bool b)
        {
            if (b && Move())
            {
                RemoveAction(moveAction);
            }
        }

        private bool Move()
        {
            return moveAction != null && !moveAction.isDone;
        }

        private void StayNearOnMoveTo()
        {
            if (!Move() && !attackAction.fire)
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

        public override void Logic()
        {
            // следить за целью
            if (data.target != null && !data.target.character.subCharacter.health.died)
            {
                data.SetCurrentDirectionToTarget(this);

                if (!Move() && !attackAction.fire)
                {
                    // A radius equal to attackDistance puts the approach point at the edge of
                    // attack reach.
                    MoveTo(data.target, rawData.attackDistance, rawData.maxPlayerDistanceFromDestinationPoint);
                }
            }
        }
    }
}
