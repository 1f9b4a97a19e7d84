/*
 * Move-and-shoot phase that, every skillTimerTick seconds, may fire one of two skills. Skill 0 is
 * rolled with skill0Probability, and only if that roll fails is skill 1 rolled with
 * skill1Probability. After each roll the loop restarts itself as a new coroutine. It is cancelled
 * when the character dies or the phase is dropped.
 */
using System.Collections.Generic;
using Assets.game.character.controller.ai.common.aiData;
using Assets.game.character.controller.ai.enemy.moveAndShot;
using Assets.game.character.model;
using Assets.game.util;
using TalteRel.common;
using TalteRel.common.future;
using TalteRel.unityEngine.utils;

namespace Assets.game.character.controller.ai.enemy.champions.fast {
    class AIChampionFastPhase : AIMoveAndShotPhase {
        private readonly AIChampionDataDescription rawData;
        private IFuture coroutine;

        public AIChampionFastPhase(AIWorkObject data, RawNode node) : base(data, node) {
            this.rawData = new AIChampionDataDescription(node);
            this.coroutine = FutureUtils.Coroutine(this.C0).Run();
            // Subscribes so the skill loop stops on death. Drop removes this handler again.
            data.self.character.onDeath += this.OnDeath;
        }

        private IEnumerator<IFuture> C0() {
            yield return FutureUtils.Wait(this.rawData.skillTimerTick).Run();
            if (RandomUtil.Check(this.rawData.skill0Probability)) {
                this.data.self.character.subCharacter.skills.Get(0).Use();
            } else if (RandomUtil.Check(this.rawData.skill1Probability)) {
                this.data.self.character.subCharacter.skills.Get(1).Use();
            }
            // Storing the new coroutine keeps the field pointing at the live loop, so Cancel in
            // OnDeath or Drop stops the wait that is actually pending.
            this.coroutine = FutureUtils.Coroutine(this.C0).Run();
        }

        private void OnDeath(SubCharacter obj, string dType) {
            this.coroutine.Cancel();
        }

        public override void Drop() {
            if (this.dropped) {
                return;
            }
            // Unsubscribing first means a later death no longer reaches this dropped phase.
            this.data.self.character.onDeath -= this.OnDeath;
            this.coroutine.Cancel();
            base.Drop();
        }
    }
}
