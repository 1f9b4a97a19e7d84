/*
 * Boss-two phase that fights from attack range with one of weapons 4 to 6 and swaps to a different
 * one at random after a timer. When the target is seen in range and AIUtils.NearestMove returns
 * false, Logic performs any pending weapon swap and then queues a timed attack. When the target is
 * not seen in range, Logic calls NearestMove with extra flags and, if that returns false, waits
 * 0.3 seconds. The switch timer pauses itself on firing and resumes when an attack ends, so swaps
 * happen only between attacks.
 */
using Assets.game.character.controller.ai.common;
using Assets.game.character.controller.ai.common.actions;
using Assets.game.character.controller.ai.common.aiData;
using Assets.game.character.subCharacter;
using Assets.game.common.locale;
using Assets.game.component.text;
using Assets.game.util;
using TalteRel.unityEngine;
using TalteRel.unityEngine.utils;
using UnityEngine;

namespace Assets.game.character.controller.ai.enemy.boss2 {
    public class AIBoss2SimplePhase : AIPhaseBase {
        private readonly AIBoss2DataDescription description;
        private readonly Timer switchWeaponTimer;
        private bool switchWeapon;
        private int currentWeapon;
        /// <summary>
        /// Base index of this phase's weapon pool. EquipRandomWeapon adds 0 to 2 to it.
        /// </summary>
        private int weaponOffset = 4;

        public AIBoss2SimplePhase(AIWorkObject data, AIBoss2DataDescription description) : base(data) {
            // Weapon 4 is equipped first, then EquipRandomWeapon at once replaces it with 5 or 6,
            // because the pick must differ from the current one.
            this.currentWeapon = this.weaponOffset;
            this.data.self.character.weapons.Equip(this.data.self.character.weapons.collection[this.currentWeapon]);
            this.description = description;

            this.AddServiceAction(new AISearchTargetAction(data, description.findRange, 0.3f));
            this.EquipRandomWeapon();
            this.switchWeaponTimer = Timer.Create(RandomUtil.Range(description.weaponSwitchTime), this.OnSwitch, this, false);
        }

        private void OnSwitch() {
            // Only raises a flag. The swap itself waits for the next attack decision in Logic.
            this.switchWeapon = true;
            this.switchWeaponTimer.Pause();
        }

        private void EquipRandomWeapon() {
            int random = this.currentWeapon;
            // Redraws until the index differs from the current one. Random.Range(0, 3) on ints
            // yields 0 to 2, so with offset 4 the result is 4, 5 or 6.
            while (this.currentWeapon == random) {
                random = Random.Range(0, 3) + this.weaponOffset;
            }
            this.data.self.character.weapons.Equip(this.data.self.character.weapons.collection[random]);
            this.currentWeapon = random;
        }

        public override void Logic() {
            if (this.data.target != null) {
                // Turns the boss toward the target before deciding whether to attack or move.
                this.data.SetCurrentDirectionToTarget(this);
                if (AIUtils.SeeTargetInRange(this.data.self, this.data.target, this.description.attackDistance)) {
                    if (!AIUtils.NearestMove(this.description, this.data, this.data.startLocation, this)) {
                        if (this.switchWeapon) {
                            this.EquipRandomWeapon();
                            this.switchWeapon = false;
                        }
                        // weaponOffset is 4 here, so the condition is false and attackPeriodRange1
                        // supplies the attack length.
                        float time = RandomUtil.Range(this.weaponOffset <= 0 ? this.description.attackPeriodRange2 : this.description.attackPeriodRange1);
                        AIAttackAction action = new AIAttackAction(this.data, time, this.description.attackDistance, true);
                        // Resuming the switch timer when the attack ends starts the countdown to
                        // the next swap.
                        this.AddInterruptAction(action).onEnd += (actionEnded) => {
                            this.switchWeaponTimer.Resume();
                        };
                    }
                } else if (!AIUtils.NearestMove(this.description, this.data, this.data.startLocation, this, true, false)) {
                    this.AddInterruptAction(new AIWaitAction(0.3f));
                }
            }
        }
    }
}
