/*
 * Works like the move-stop-shoot enemy, but the attack is an animation action and there is no aim
 * service or teleport. Every fifth Logic call with a target it attacks, moves or waits 0.3
 * seconds, depending on sight of the target and on what AIUtils.Move returns.
 */
using Assets.game.character.controller.ai.common;
using Assets.game.character.controller.ai.common.actions;
using Assets.game.character.controller.ai.common.aiData;
using Assets.game.util;
using TalteRel.common;
using UnityEngine;

namespace Assets.game.character.controller.ai.enemy.moveStopShotAnimation
{
    public class AIMoveStopShotAnimationPhase : AIPhaseBase
    {
        private readonly AIWorkObjectDescription rawData;

        private int seeTargetCounter;

        public AIMoveStopShotAnimationPhase(AIWorkObject data, RawNode node) : base(data)
        {
            rawData = new AIWorkObjectDescription(node);
            AddServiceAction(new AISearchTargetAction(data, rawData.findRange));
        }

        public override void Logic()
        {
            seeTargetCounter++;
            // The counter increases before the null check, so calls without a target still advance
            // the five-call cycle.
            if (data.target == null || seeTargetCounter % 5 != 0)
            {
                return;
            }

            if (AIUtils.SeeTargetInRange(data.self, data.target, rawData.attackDistance))
            {
                if (!AIUtils.Move(rawData, data, data.startLocation, this))
                {
                    var attackTime = Random.Range(rawData.attackTimeRange[0], rawData.attackTimeRange[1]);
                    var attackCycles = 0;
                    if (rawData.attackCyclesRange.Length > 0)
                    {
                        // The int overload of Random.Range excludes its upper bound, hence the +1:
                        // bounds 2 and 4 give 2, 3 or 4 cycles. An empty range keeps 0.
                        attackCycles = Random.Range(rawData.attackCyclesRange[0], rawData.attackCyclesRange[1] + 1);
                    }

                    // Zero cycles means the attack is limited by time rather than by a cycle
                    // count.
                    if (attackCycles == 0)
                    {
                        AddInterruptAction(new AIAttackAnimationAction(data, attackTime));
                    }
                    else
                    {
                        AddInterruptAction(new AIAttackAnimationAction(data, attackCycles));
                    }
                }
            }
            else
            {
                if (!AIUtils.Move(rawData, data, data.startLocation, this, true, false))
                {
                    AddInterruptAction(new AIWaitAction(0.3f));
                }
            }
        }
    }
}
