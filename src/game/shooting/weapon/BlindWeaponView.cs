/*
 * Two ranged weapon views. The first spawns its ammo from a fire point on the owning character's
 * model, chosen by the character's current direction. The second holds a looping 3D flame sound
 * from the first FireDown until FireUp or Drop, in place of per-shot sounds.
 */
using Assets.game.character;
using Assets.game.effect;
using Assets.game.manager;
using Assets.game.shooting.ammo._base;
using TalteRel.common;
using TalteRel.unityEngine.transit;
using TalteRel.unityEngine.utils;
using TalteRel.unityEngine;
using UnityEngine;
using TalteRel.common.future;
using Assets.game.common;
using Assets.game.shooting.model;

namespace Assets.game.shooting.weapon {
    public class BlindWeaponView : RangeWeaponView {
        private CharacterView characterView;

        public BlindWeaponView(Weapon weapon) : base(weapon) {
        }

        protected override void SetAmmoPoints(AmmoBase ammo) {
            // Looked up from the weapon's owner on the first shot, then reused.
            if (characterView == null) {
                characterView = CharacterManager.GetView(this.weapon.parent.parent);
            }
            // The fire point child is named "View/FirePoint" plus the current direction value; if
            // no such child exists, the ammo's points are left as they were.
            var firePoint = characterView.subCharacterView.mainObj.transform.Find("View/FirePoint" + currentStateDirection);
            if (firePoint != null) {
                ammo.SetPoints(firePoint.position, firePoint.position, crosshairPoint);
            }
        }
    }

    class FlamethrowerWeaponView : RangeWeaponView {
        private IFuture future;

         /// <summary>
         /// Set on the first FireDown and cleared on FireUp, so repeated FireDown calls while fire
         /// is held don't restart the loop.
         /// </summary>
         private bool fireLock;

        public FlamethrowerWeaponView(Weapon weapon) : base(weapon) {
            // Dedicated looping source, fully 3D, fading linearly between 1.3 and 5 units.
            AudioSource loopSource = audioPlayer.AddNewSimpleSource("loop_source");
            loopSource.loop = true;

            loopSource.spatialize = true;
            loopSource.spatialBlend = 1f;
            loopSource.rolloffMode = AudioRolloffMode.Linear;
            loopSource.minDistance = 1.3f;
            loopSource.maxDistance = 5f;
        }

        protected override void PlayShotSoundSecondary() {
        }

        protected override void PlayShotSound() {
        }

        public override void FireDown(Vector2 crosshair) {
            if (!fireLock) {
                fireLock = true;
                // Any earlier playback is cancelled before a new one starts, so only one loop
                // plays at a time.
                if (future != null) {
                    future.Cancel();
                }
                future = audioPlayer.Play(
                   "loop_source",
                    weapon.weaponData.randomSound.GetRandom(),
                    true
                );
            }
            base.FireDown(crosshair);
        }

        public override void FireUp() {
            if (fireLock) {
                fireLock = false;
                if (future != null) {
                    future.Cancel();
                }
            }
            base.FireUp();
        }

        public override void Drop() {
            if (dropped) {
                return;
            }
            // Stops the loop so it doesn't outlive the dropped weapon.
            if (future != null) {
                future.Cancel();
            }
            base.Drop();
        }
    }
}
