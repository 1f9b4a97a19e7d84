/*
 * Runs a trap's fire cycle as a self-restarting coroutine while a rotate service action turns it.
 * Each cycle waits shotPeriod, plays one attack animation, holds the weapon key for shotTime and
 * releases it, then starts the next cycle and stores its handle so Drop cancels the live one.
 * Logic does nothing; all behaviour comes from the coroutine and the service action.
 */
using System.Collections.Generic;
using Assets.game.character.controller.ai.common;
using Assets.game.character.controller.ai.common.actions;
using Assets.game.character.controller.ai.common.aiData;
using Assets.game.character.controller.ai.common.future;
using TalteRel.common;
using TalteRel.common.future;
using TalteRel.unityEngine.utils;

namespace Assets.game.character.controller.ai.enemy.trap
{
    internal class AITrapPhase : AIPhaseBase
    {
        private readonly AITrapDataDescription rawData;
        /// <summary>
        /// Whether the weapon key is held; StopFire checks it so a key up is sent only after a
        /// matching key down.
        /// </summary>
        private bool fire;
        private IFuture coroutine;

        public AITrapPhase(AIWorkObject data, RawNode node) : base(data)
        {
            rawData = new AITrapDataDescription(node);
            AddServiceAction(new AIRotateAction(data, rawData.shotDirection, rawData.rotationSpeed));
            coroutine = FutureUtils.Coroutine(Corutine).Run();
        }

        private IEnumerator<IFuture> Corutine()
        {
            yield return FutureUtils.Wait(rawData.shotPeriod).Run();
            data.self.subCharacterView.customAnimator.attack = true;
            // AIActionFuture makes the coroutine wait until the animation action finishes.
            yield return new AIActionFuture(AddAction(new AIWaitAnimationAction(data, 1, false))).Run();
            data.self.subCharacterView.customAnimator.attack = false;
            StartFire();
            yield return FutureUtils.Wait(rawData.shotTime).Run();
            StopFire();
            coroutine = FutureUtils.Coroutine(Corutine).Run();
        }

        protected void StartFire()
        {
            data.self.subCharacterView.WeaponKeyDown();
            fire = true;
        }

        protected void StopFire()
        {
            if (fire)
            {
                fire = false;
                data.self.subCharacterView.WeaponKeyUp();
            }
        }

        public override void Logic()
        {
        }

        public override void Drop()
        {
            if (dropped)
            {
                return;
            }

            coroutine.Cancel();
            base.Drop();
        }
    }
}
