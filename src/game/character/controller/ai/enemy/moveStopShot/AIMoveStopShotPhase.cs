/*
 * Alternates moving with standing still to shoot. A search service finds the target and an aim
 * service tracks it. Every fifth Logic call with a target, the enemy shoots for a random time when
 * it sees the target in attack range and AIUtils.Move returns false; out of sight it calls Move
 * with other flags and waits 0.3 seconds if that also returns false. When teleport is enabled, a
 * timer calls Teleport, which may replace the current interrupt action with a teleport near the
 * target.
 */
using Assets.game.character.controller.ai.common;
using Assets.game.character.controller.ai.common.actions;
using Assets.game.character.controller.ai.common.aiData;
using Assets.game.util;
using TalteRel.common;
using TalteRel.unityEngine;
using UnityEngine;

namespace Assets.game.character.controller.ai.enemy.moveStopShot
{
    internal class AIMoveStopShotPhase : AIPhaseBase
    {
        private readonly AIWorkObjectDescription rawData;
        private int seeTargetCounter;
        /// <summary>
        /// Last attack or wait queued by Logic, kept so Teleport can remove it if it is still
        /// running.
        /// </summary>
        private AIActionBase currentInterruptAction;
        private Timer timer;

        public AIMoveStopShotPhase(AIWorkObject data, RawNode node) : base(data)
        {
            rawData = new AIWorkObjectDescription(node);
            AddServiceAction(new AISearchTargetAction(data, rawData.findRange));
            AddServiceAction(new AIAimAction(data, rawData.attackDistance));
            if (rawData.teleport)
            {
                timer = Timer.Create(1, Teleport, this, false);
            }
        }

        private void Teleport()
        {
            if (data.target == null)
            {
                return;
            }

            var isTeleport = RandomUtil.Check(rawData.teleportProbabilityInSec);
            // A target closer than noTeleportDistance never triggers a teleport, whatever the
            // roll.
            var playerIsFar = Vector2.Distance(data.self.GetPosition(), data.target.GetPosition()) >
                              rawData.noTeleportDistance;
            if (isTeleport && playerIsFar)
            {
                if (currentInterruptAction != null && !currentInterruptAction.isDone)
                {
                    RemoveInterruptAction(currentInterruptAction);
                }

                currentInterruptAction = null;
                // The timer stays paused until the teleport action's onEnd resumes it, so no
                // further teleport is rolled while one is running.
                timer.Pause();
                var teleportAction = new AITeleportAction(data, rawData.teleportDistanceFromPlayer);
                teleportAction.onEnd += _ => { timer.Resume(); };
                AddInterruptAction(teleportAction);
            }
        }

        public override void Logic()
        {
            if (data.target == null)
            {
                return;
            }

            seeTargetCounter++;
            // Only every fifth call goes on: calls 5, 10, 15 pass and the rest return.
            if (seeTargetCounter % 5 != 0)
            {
                return;
            }

            if (AIUtils.SeeTargetInRange(data.self, data.target, rawData.attackDistance))
            {
                if (!AIUtils.Move(rawData, data, data.startLocation, this))
                {
                    var attackTime = Random.Range(rawData.attackTimeRange[0], rawData.attackTimeRange[1]);
                    currentInterruptAction = new AIAttackAction(data, attackTime, rawData.attackDistance, true);
                    AddInterruptAction(currentInterruptAction);
                }
            }
            else
            {
                if (!AIUtils.Move(rawData, data, data.startLocation, this, true, false))
                {
                    currentInterruptAction = new AIWaitAction(0.3f);
                    AddInterruptAction(currentInterruptAction);
                }
            }
        }
    }
}
