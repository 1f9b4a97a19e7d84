/*
 * Ranged ally behaviour. Service actions search for targets and keep it near its owner. Every
 * fifth Logic call with a target checks line of sight within attackDistance. When the target is
 * visible it queues an interrupt attack of random duration; otherwise it drops the target and
 * heads back to the owner if it has strayed beyond the upper distance bound.
 */
using Assets.game.character.controller.ai.common;
using Assets.game.character.controller.ai.common.aiData;
using Assets.game.character.controller.ai.common.actions;
using TalteRel.common;
using UnityEngine;
using Assets.game.util;

namespace Assets.game.character.controller.ai.ally.moveAndShot
{
    public class AIMoveAndShotAllyPhase : AIPhaseBase
    {
        readonly AIWorkObjectDescription rawData;
        private int seeTargetCounter;

        public AIMoveAndShotAllyPhase(AIWorkObject data, RawNode node) : base(data)
        {
            rawData = new AIWorkObjectDescription(node);

            AddServiceAction(new AISearchTargetAction(data, rawData.findRange, 0.3f));
            var stayNearAction = new AIStayNearAction(data, rawData.distanceFromPlayerRange[1]);
            stayNearAction.moveToOwner += StayNearOnMoveTo;
            AddServiceAction(stayNearAction);
        }
        private void StayNearOnMoveTo()
        {
            // The ally returns to the owner only when it has no pending interrupt action and no
            // target, so attacks and other moves are not cut short.
            if (interruptActions.Count == 0 && data.target == null)
            {
                MoveTo(data.owner, RandomUtil.Range(rawData.distanceFromPlayerRange));
            }
        }

        private void MoveTo(CharacterView target, float radius)
        {
            Vector2 point = AIUtils.GetPointNearTarget(target, radius);

            var action = new AIMoveAction(data, point, rawData.speed, rawData.moveInDirection);

            AddInterruptAction(action);
        }

        public override void Logic()
        {
            // The counter throttles sight checks to calls 5, 10, 15 and so on.
            seeTargetCounter++;
            if (seeTargetCounter % 5 == 0 && data.target != null)
            {
                bool see = AIUtils.SeeTargetInRange(data.self, data.target, rawData.attackDistance);

                if (!see)
                {

                    // Before dropping an unseen target, an ally farther from its owner than the
                    // upper range bound is sent back to a random point around the owner.
                    if (Vector2.Distance(data.owner.GetPosition(), data.self.GetPosition()) > rawData.distanceFromPlayerRange[1])
                    {
                        MoveTo(data.owner, RandomUtil.Range(rawData.distanceFromPlayerRange));
                    }

                    data.target = null;
                }
                else
                {
                    AddInterruptAction(new AIAttackAction(data, RandomUtil.Range(rawData.attackTimeRange), rawData.attackDistance, true));
                }
            }
        }
    }
}
