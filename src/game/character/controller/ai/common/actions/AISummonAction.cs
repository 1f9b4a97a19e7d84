/*
 * Plays the attack animation as a summon: an in stage, a number of loop cycles and an out stage,
 * run as a coroutine future started on the first Update with a target. The onSummon event is
 * raised either after every cycle or once after all cycles. The listener on the future clears the
 * animator flags and marks the action done. The damage sound from the character data is requested
 * at most once per action.
 */
using System;
using System.Collections.Generic;
using TalteRel.common.future;
using TalteRel.unityEngine.utils;
using Assets.game.character.controller.ai.common.aiData;
using Assets.game.common.audio;
using Assets.game.util;
using Assets.game.future;

namespace Assets.game.character.controller.ai.common.actions
{
    public class AISummonAction : AIActionBase
    {
        private readonly AIWorkObject data;
        /// <summary>
        /// With zero cycles, the routine goes straight from the in stage to the out stage, still
        /// raising onSummon once when summonEachCycle is false.
        /// </summary>
        private readonly int summonCyclesCount;
        private readonly bool summonEachCycle;
        private IFuture coroutine;
        private IFuture soundFuture;
        /// <summary>
        /// Set by the first sound request, so later cycles do not replay the sound.
        /// </summary>
        private bool lockSound;

        public AISummonAction(AIWorkObject data, int summonCyclesCount, bool summonEachCycle = false)
        {
            this.data = data;
            this.summonCyclesCount = summonCyclesCount;
            this.summonEachCycle = summonEachCycle;
        }

        public event Action onSummon;

        private void PlaySummonSound()
        {
            if (!lockSound)
            {
                lockSound = true;
                if (!string.IsNullOrEmpty(data.self.character.subCharacter.characterData.damageSound))
                {
                    var clip = AudioClipHelper.RepoFind(data.self.character.subCharacter.characterData.damageSound);
                    soundFuture = data.self.subCharacterView.audioPlayer.Play("0", clip, true);
                }
            }
        }

        public override void Update()
        {
            // A running coroutine means the summon is in progress, so Update starts at most one at
            // a time.
            if (coroutine != null)
                return;
            // Without a target, Update waits and the action stays unfinished.
            if (data.target != null)
            {
                data.SetCurrentDirectionToTarget(this, false);
                coroutine = FutureUtils.Coroutine(SummonRoutine).Run();
                coroutine.AddListener(f =>
                    {
                        data.self.subCharacterView.customAnimator.attackIn = false;
                        data.self.subCharacterView.customAnimator.attack = false;
                        data.self.subCharacterView.customAnimator.attackOut = false;
                        coroutine = null;
                        isDone = true;
                    });
            }
        }

        private IEnumerator<IFuture> SummonRoutine()
        {
            data.self.subCharacterView.customAnimator.attackIn = true;
            yield return new WaitAnimationFuture(data.self.subCharacterView).Run();

            data.self.subCharacterView.customAnimator.attackIn = false;
            data.self.subCharacterView.customAnimator.attack = true;

            // For example, three cycles with summonEachCycle raise onSummon three times, once per
            // finished loop; without it, the event fires once after the third loop.
            for (int i = 0; i < summonCyclesCount; i++)
            {
                PlaySummonSound();

                yield return new WaitAnimationFuture(data.self.subCharacterView).Run();
                if (summonEachCycle && onSummon != null)
                    onSummon();
            }

            if (!summonEachCycle && onSummon != null)
                onSummon();

            data.self.subCharacterView.customAnimator.attack = false;
            data.self.subCharacterView.customAnimator.attackOut = true;
            yield return new WaitAnimationFuture(data.self.subCharacterView).Run();

            data.self.subCharacterView.customAnimator.attackOut = false;
        }

        public override void OnLooseControl()
        {
            if (coroutine != null)
                coroutine.Cancel();
        }

        public override void OnEnableControl()
        {

        }

        public override void Drop()
        {
            if (dropped)
                return;
            onSummon = null;
            // The sound future started by PlaySummonSound is cancelled when the action is dropped.
            if (soundFuture != null)
            {
                soundFuture.Cancel();
                soundFuture = null;
            }
            base.Drop();
        }
    }
}
