/*
 * Drives the first boss-two phase. The boss holds weapon 0 or 1, fires through a standing attack
 * service action, and moves in with move actions when it is far from the target. Three timers run
 * it: one flips the weapon, one starts a one-second reload pause two thirds of the way in, and one
 * ends the phase after the given duration. During the reload pause the lockLogic flag blocks
 * movement and the attack action is removed, then rebuilt when the wait ends.
 */
using Assets.game.character.controller.ai._base;
using Assets.game.character.controller.ai.common;
using Assets.game.character.controller.ai.common.actions;
using Assets.game.character.controller.ai.common.aiData;
using Assets.game.character.subCharacter;
using Assets.game.common.locale;
using Assets.game.component.text;
using Assets.game.manager;
using Assets.game.util;
using TalteRel.unityEngine;
using TalteRel.unityEngine.utils;
using UnityEngine;

namespace Assets.game.character.controller.ai.enemy.boss2 {
    public class AIBoss2Phase1 : AIPhaseBase{
        private readonly AIBoss2DataDescription description;
        private Timer switchWeaponTimer;
        private int currentWeapon;
        private Timer reload;
        private AIAttackAction attack;
        private bool lockLogic;

        public AIBoss2Phase1(AIWorkObject data , AIBoss2DataDescription description, float duration) : base(data) {
            // currentWeapon is still 0 at this point, so the phase opens with weapon 0.
            data.self.character.weapons.Equip(data.self.character.weapons.collection[this.currentWeapon]);
            this.description = description;

            this.AddServiceAction(new AISearchTargetAction(data, description.findRange, 0.3f));
            // Kept in a field so Reload can remove this exact instance from the service actions.
            this.attack = new AIAttackAction(data, float.MaxValue, description.attackDistance, true);
            this.AddServiceAction(this.attack);

            this.switchWeaponTimer = Timer.Create(RandomUtil.Range(description.weaponSwitchTime), OnSwitch, this, false);
            // Fires at two thirds of the duration. For a duration of 9 that is 9 - 9 / 3 = 6
            // seconds, three seconds before StopPhase.
            this.reload = Timer.Create(duration - duration / 3, Reload, this, false);
            Timer.Create(duration, StopPhase, this, true);
        }

        private void StopPhase() {
            this.isDone = true;
        }

        private void Reload() {
            this.reload.Pause();
            this.lockLogic = true;
            FloatingTextUtil.Create(Locale.GetString("floor_ammo"), Color.white, 100, 2, this.data.self.GetPosition());
            // Removing the attack service stops fire during the pause. The onEnd callback below
            // replaces the field, so a later Reload removes whichever action is live then.
            this.RemoveServiceAction(this.attack);
            AIWaitAction aiWaitAction = new AIWaitAction(1);
            this.AddInterruptAction(aiWaitAction);
            aiWaitAction.onEnd += (AIActionBase obj) => {
                this.lockLogic = false;
                this.reload.Resume();
                // A fresh attack action is built rather than re-adding the removed one, and the
                // field is overwritten to keep Reload pointed at it.
                this.attack = new AIAttackAction(this.data, float.MaxValue, this.description.attackDistance, true);
                this.AddServiceAction(this.attack);

            };
        }

        private void OnSwitch() {
            // Toggles between weapons 0 and 1.
            this.currentWeapon++;
            if (this.currentWeapon > 1) {
                this.currentWeapon = 0;
            }
            this.switchWeaponTimer.Drop();
            // The old timer is dropped and a new one made on every switch. Weapon 1 is held for
            // only 1 second, and weapon 0 for a random time drawn from weaponSwitchTime.
            this.switchWeaponTimer = Timer.Create(this.currentWeapon != 1 
                ? RandomUtil.Range(this.description.weaponSwitchTime)
                : 1f, this.OnSwitch, this, false);
            this.data.self.character.weapons.Equip(this.data.self.character.weapons.collection[this.currentWeapon]);
        }

        private void Move() {
            // Moves only when the boss is at least 1.5 times the far end of
            // distanceFromPlayerRange away. With a range of [2, 4] it stays put while closer than
            // 6 units.
            if (Vector2.Distance(this.data.self.GetPosition(), this.data.target.GetPosition()) <
                this.description.distanceFromPlayerRange[1] * 1.5f) {
                return;
            }
            float distance = RandomUtil.Range(this.description.distanceFromPlayerRange);
            // The destination lies at a random distance drawn from distanceFromPlayerRange,
            // measured from the target.
            Vector2 nextPoint = AIUtils.GetNearestPointTarget(this.data.self, this.data.target, distance);
            AIMoveAction action = new AIMoveAction(this.data, nextPoint, this.description.speed, this.description.moveInDirection);
            action.SetMaxDistanceFromDestinationPoint(this.description.maxPlayerDistanceFromDestinationPoint);
            this.AddInterruptAction(action);
        }

        public override void Logic() {
            // Set only while the reload wait runs, so the boss does not walk during the pause.
            if (this.lockLogic) {
                return;
            }
            
            if (this.data.target != null) {
                this.Move();
            }
        }
    }
}
