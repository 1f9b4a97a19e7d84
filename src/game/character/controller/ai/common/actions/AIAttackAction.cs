/*
 * Timed attack that turns the character toward the target and holds the weapon key down for
 * attackTime seconds while the target is seen. It releases the key when time runs out, the target
 * is lost, control is lost or the action is dropped. The fire flag tracks the held state, so the
 * direction lock and onAttack run only on changes between held and released.
 */
using System;
using Assets.game.character.controller.ai.common.aiData;
using Assets.game.util;
using TalteRel.unityEngine.utils;
using UnityEngine;

namespace Assets.game.character.controller.ai.common.actions
{
    public class AIAttackAction : AIActionBase
    {
        private float attackTime;
        private readonly AIWorkObject data;
        private readonly float attackRange;
        public bool fire { get; private set; }
        private bool seeTarget;
        private int seeTargetCounter;
        private bool onlyIfSee;

        public AIAttackAction(AIWorkObject data, float attackTime, float attackRange, bool onlyIfSee = true)
        {
            this.data = data;
            this.attackTime = attackTime;
            this.attackRange = attackRange;
            this.onlyIfSee = onlyIfSee;
            // When visibility checks are off, the target counts as always seen.
            seeTarget = !onlyIfSee;
        }

        public override void Update()
        {
            attackTime -= Time.deltaTime;
            if (attackTime <= 0)
            {
                StopFire();
                isDone = true;
                return;
            }

            if (data.target != null)
            {
                data.SetCurrentDirectionToTarget(this, true);

                seeTargetCounter++;
                // The line-of-sight check runs only on every 20th Update that has a target; with
                // onlyIfSee, seeTarget stays false until the 20th such Update.
                if (onlyIfSee && seeTargetCounter % 20 == 0)
                    seeTarget = AIUtils.SeeTargetInRange(data.self, data.target, attackRange);

                if (seeTarget)
                    StartFire();
                else StopFire();
            }
            else StopFire();
        }

        protected void StartFire()
        {
            // The key-down is sent on every firing frame with the current target position; only
            // the first call locks the direction and raises onAttack(true).
            data.self.subCharacterView.WeaponKeyDown(data.target.GetPosition());
            if (!fire)
            {
                data.LockCalculateDirection(this, true);
                fire = true;
                if (onAttack != null)
                    onAttack(true);
            }
        }

        protected void StopFire()
        {
            if (fire)
            {
                data.LockCalculateDirection(this, false);
                fire = false;
                data.self.subCharacterView.WeaponKeyUp();
                if (onAttack != null)
                    onAttack(false);
            }
        }

        public override void OnLooseControl()
        {
            StopFire();
        }

        public override void OnEnableControl()
        {

        }

        public event Action<bool> onAttack;

        public override void Drop()
        {
            if (dropped)
                return;
            StopFire();
            onAttack = null;
            base.Drop();
        }
    }
}
