/*
 * Plays a three-stage attack animation (in, loop, out) toward the target and fires the weapon
 * during it. On the first Update with a target, it faces the target and starts AttackRoutine as a
 * coroutine future. While that runs, Update does nothing. When the future finishes, its listener
 * clears all three animator flags and marks the action done. The loop stage lasts either a number
 * of animation cycles or, with the time-based constructor, attackTime seconds.
 */
using System.Collections.Generic;
using Assets.game.character.controller.ai.common.aiData;
using Assets.game.util;
using Assets.game.future;
using TalteRel.common.future;
using TalteRel.unityEngine.utils;

namespace Assets.game.character.controller.ai.common.actions
{
    internal class AIAttackAnimationAction : AIActionBase
    {
        private readonly bool attackEachCycle;
        private readonly int attackCyclesCount;
        private readonly float attackTime;
        private readonly AIWorkObject data;
        private bool fire;
        private IFuture coroutine;

        public AIAttackAnimationAction(AIWorkObject data, float attackTime)
        {
            this.data = data;
            this.attackTime = attackTime;
        }

        /// <summary>
        /// With attackEachCycle the weapon fires once per cycle; otherwise the key is held through
        /// the whole loop stage.
        /// </summary>
        public AIAttackAnimationAction(AIWorkObject data, int attackCyclesCount, bool attackEachCycle)
        {
            this.attackEachCycle = attackEachCycle;
            this.data = data;
            this.attackCyclesCount = attackCyclesCount;
        }

        public override void Update()
        {
            // A running coroutine means the attack is in progress; the completion listener sets
            // this back to null.
            if (coroutine != null)
                return;
            // With no target, the action ends without attacking.
            if (data.target != null)
            {
                data.SetCurrentDirectionToTarget(this, false);
                coroutine = FutureUtils.Coroutine(AttackRoutine).Run();
                coroutine.AddListener(f => {
                                         data.self.subCharacterView.customAnimator.attackIn = false;
                                         data.self.subCharacterView.customAnimator.attack = false;
                                         data.self.subCharacterView.customAnimator.attackOut = false;
                                         coroutine = null;
                                         isDone = true;
                    });
            }
            else isDone = true;
        }

        private IEnumerator<IFuture> AttackRoutine()
        {
            data.self.subCharacterView.customAnimator.attackIn = true;
            yield return new WaitAnimationFuture(data.self.subCharacterView).Run();

            data.self.subCharacterView.customAnimator.attackIn = false;
            data.self.subCharacterView.customAnimator.attack = true;
            if (!attackEachCycle)
                StartFire();
            // A count of zero or less, which the time-based constructor leaves, selects the timed
            // wait; for example, AIAttackAnimationAction(data, 1.5f) holds the loop pose for 1.5
            // seconds.
            if (attackCyclesCount > 0)
            {
                for (int i = 0; i < attackCyclesCount; i++)
                {
                    yield return new WaitAnimationFuture(data.self.subCharacterView).Run();
                    if (attackEachCycle)
                    {
                        // Presses and releases the key within the same step, with a manual weapon
                        // update in between.
                        StartFire();
                        data.self.subCharacterView.weaponView.Update();
                        StopFire();
                    }
                }
            }
            else
                yield return FutureUtils.Wait(attackTime).Run();

            data.self.subCharacterView.customAnimator.attack = false;
            StopFire();
            data.self.subCharacterView.customAnimator.attackOut = true;
            yield return new WaitAnimationFuture(data.self.subCharacterView).Run();

            data.self.subCharacterView.customAnimator.attackOut = false;
        }

        /// <summary>
        /// Does nothing without a target, so fire stays false and StopFire then sends no key-up.
        /// </summary>
        protected void StartFire()
        {
            if (data.target == null)
                return;
            data.self.subCharacterView.WeaponKeyDown(data.target.GetPosition());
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

        public override void OnLooseControl()
        {
            StopFire();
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
            StopFire();
            if (coroutine != null)
                coroutine.Cancel();
            base.Drop();
        }
    }
}
