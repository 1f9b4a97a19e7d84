/*
 * Phase with no per-tick logic of its own. Service actions search for targets and attack at
 * attackDistance. Timers do the rest: on the player layer, one periodically makes nearby enemies
 * forget their targets, and a positive destroy time kills the mannequin.
 */
using Assets.game.character.controller.ai.common;
using Assets.game.character.controller.ai.common.aiData;
using Assets.game.character.controller.ai.common.actions;
using TalteRel.common;
using TalteRel.unityEngine.utils;
using TalteRel.unityEngine;
using UnityEngine;
using Assets.game.util;

namespace Assets.game.character.controller.ai.ally.clownMannequin
{
    internal class AIClownMannequinPhase : AIPhaseBase
    {
        readonly AIClownMannequinDataDescription rawData;

        public AIClownMannequinPhase(AIWorkObject data, RawNode node) : base(data)
        {
            rawData = new AIClownMannequinDataDescription(node);

            AddServiceAction(new AISearchTargetAction(data, rawData.findRange, 0.3f));
            AddServiceAction(new AIAttackAction(data, float.MaxValue, rawData.attackDistance, true));
            // Only mannequins on the player layer reset enemy targets.
            if (data.self.character.layer == CustomLayers.CHARACTERS_PLAYER)
            {
                Timer.Create(rawData.resetTargetTimer, OnResetTargetTimer, this, false);
            }

            // A destroy time of zero or less gives the mannequin no lifetime limit.
            if (rawData.destroyTimer > 0f)
            {
                Timer.Create(rawData.destroyTimer, OnDestroy, this, true);
            }
        }

        private void OnDestroy()
        {
            data.self.character.subCharacter.health.Kill();
        }

        private void OnResetTargetTimer()
        {
            // Clears the target of every enemy-layer AI within resetTargetDistance of the
            // mannequin.
            AIUtils.ResetTargetInRange(data.self.GetPosition(), rawData.resetTargetDistance, new int[] { CustomLayers.CHARACTERS_ENEMY });
        }

        public override void Logic() 
        {
        }
    }
}
