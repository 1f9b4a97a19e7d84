/*
 * Waits until the character's animator reaches count cycles, raising onEachCycle as each whole
 * cycle completes; when brekable is set, losing control ends the wait.
 */
using System;
using UnityEngine;
using Assets.game.character.controller.ai.common.aiData;

namespace Assets.game.character.controller.ai.common.actions
{
    class AIWaitAnimationAction : AIActionBase
    {
        private readonly AIWorkObject data;
        private readonly int count;
        private int lastCycle;
        private readonly bool brekable;

        public AIWaitAnimationAction(AIWorkObject data, int count, bool brekable = false)
        {
            this.brekable = brekable;
            this.count = count;
            this.data = data;
            data.self.subCharacterView.customAnimator.ForceUpdate();
        }

        public event Action onEachCycle;

        public override void Update()
        {
            // The integer part of normalizedTime is compared with the cycles already reported;
            // lastCycle advances by one per frame, so a jump of two cycles raises onEachCycle over
            // two frames.
            if ((int)data.self.subCharacterView.customAnimator.normalizedTime > lastCycle)
            {
                lastCycle++;
                if (onEachCycle != null)
                    onEachCycle();
            }
            // For example, a count of 2 finishes once normalizedTime reaches 2.0.
            if (data.self.subCharacterView.customAnimator.normalizedTime >= count)
                isDone = true;
        }

        public override void OnLooseControl()
        {
            if (brekable)
                isDone = true;
        }

        public override void OnEnableControl()
        {

        }

        public override void Drop()
        {
            if (dropped)
                return;
            onEachCycle = null;
            base.Drop();
        }
    }
}
