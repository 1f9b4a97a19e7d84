/*
 * Extends the move-and-shoot behaviour with two skills driven by a timer and by the character's
 * own events. On each tick of a timer, skill 1 is used with a configured probability. A health
 * change, at most once per skill-0 cooldown, starts a coroutine that pauses that timer, holds
 * skill 0 for a configured time, releases it and resumes the timer. Death and Drop share one
 * teardown that drops the timer, cancels the stored coroutine and releases skill 0.
 */
using System.Collections.Generic;
using Assets.game.character.controller.ai.common.aiData;
using Assets.game.character.controller.ai.enemy.moveAndShot;
using Assets.game.character.model;
using Assets.game.util;
using TalteRel.common;
using TalteRel.common.future;
using TalteRel.unityEngine._base;
using TalteRel.unityEngine.utils;
using UnityEngine;
using Timer = TalteRel.unityEngine.Timer;

namespace Assets.game.character.controller.ai.enemy.champions.fat
{
    public class AIChampionFatPhase : AIMoveAndShotPhase
    {
        private readonly AIChampionDataDescription rawData;
        private readonly Timer skillUse1Timer;
        private IFuture coroutine;
        /// <summary>
        /// Time.time of the last skill-0 start. It starts at 0, so with a cooldown of 5 any health
        /// change before second 5 of play is ignored.
        /// </summary>
        private float timestampUseSkill0;

        public AIChampionFatPhase(AIWorkObject data, RawNode node) : base(data, node)
        {
            rawData = new AIChampionDataDescription(node);
            data.self.character.onChangeHealth += OnChangeHealth;
            data.self.character.onDeath += OnDeath;
            skillUse1Timer = Timer.Create(rawData.skillTimerTick,
                () =>
                {
                    if (RandomUtil.Check(rawData.skill1Probability))
                    {
                        data.self.character.subCharacter.skills.Get(1).Use();
                    }
                }, this);
        }

        private void OnDeath(SubCharacter obj, string dType)
        {
            Death();
        }

        private void Death()
        {
            skillUse1Timer.Drop();
            if (coroutine != null)
            {
                coroutine.Cancel();
            }

            // A cancelled coroutine never reaches its own key-up step, so skill 0 is released here
            // to end a hold that was cut short.
            data.self.character.subCharacter.skills.Get(0).UseOnKeyUp();
        }

        private void OnChangeHealth(Character p1, int p2, int p3, string p4, bool p5)
        {
            if (Time.time - timestampUseSkill0 < rawData.skill0Cooldown)
            {
                return;
            }

            timestampUseSkill0 = Time.time;
            coroutine = FutureUtils.Coroutine(Corutine).Run();
        }

        private IEnumerator<IFuture> Corutine()
        {
            skillUse1Timer.Pause();
            data.self.character.subCharacter.skills.Get(0).Use();
            yield return FutureUtils.Wait(rawData.skill0UseTime).Run();
            data.self.character.subCharacter.skills.Get(0).UseOnKeyUp();
            skillUse1Timer.Resume();
        }

        public override void Drop()
        {
            if (dropped)
            {
                return;
            }

            data.self.character.onChangeHealth -= OnChangeHealth;
            data.self.character.onDeath -= OnDeath;
            Death();
            base.Drop();
        }
    }
}
