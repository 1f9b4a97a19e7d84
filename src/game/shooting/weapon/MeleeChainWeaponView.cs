/*
 * Drives a held melee weapon that damages continuously. While fire is held the weapon is fired
 * every frame, and each onShot briefly enables the weapon's own trigger collider; characters it
 * touches take damage and on-hit effects. The collider layer is chosen from the owner's side at
 * construction. A looping sound runs from the first FireDown until FireUp, which also plays a tail
 * sound, or until Drop, which cancels the loop and unsubscribes from onShot.
 */
using Assets.game.character;
using Assets.game.character.subCharacter;
using Assets.game.common;
using Assets.game.common.audio;
using Assets.game.component.destroy;
using Assets.game.component.pointer;
using Assets.game.description.character;
using Assets.game.description.effect;
using Assets.game.description.shooting.ammo;
using Assets.game.effect;
using Assets.game.future;
using Assets.game.manager;
using Assets.game.shooting.@event.effect;
using Assets.game.shooting.model;
using Assets.game.shooting.weapon._base;
using Assets.game.util;
using TalteRel.common.future;
using TalteRel.unityEngine;
using TalteRel.unityEngine._base;
using TalteRel.unityEngine.loop;
using TalteRel.unityEngine.transit;
using TalteRel.unityEngine.utils;
using UnityEngine;

namespace Assets.game.shooting.weapon {
    class MeleeChainWeaponView : WeaponViewBase {
        bool fire;
        CollisionTransit collisionTransit;

        IFuture future;

        public MeleeChainWeaponView(Weapon weapon) : base(weapon) {
            weapon.onShot += OnShot;
            collisionTransit = main.AddComponent<CollisionTransit>();
            collisionTransit.onTriggerEnter2D = TriggerEnter;
            
            // The owner's collider layer selects the matching bullet layer; an owner on any other
            // layer leaves main's layer unchanged.
            var layer = weapon.parent.parent.layer;
            if (layer == Layers.ALLY_COLLIDER) {
                main.layer = Layers.ALLY_BULLET;
            } else if (layer == Layers.ENEMY_COLLIDER) {
                    main.layer = Layers.ENEMY_BULLET;
            }
            // The collider starts off; only OnShot turns it on.
            main.GetComponent<Collider2D>().enabled = false;
            audioPlayer.Play(
                "0",
                weapon.weaponData.setActiveSound.GetRandom()
            );
            var loopSource = audioPlayer.AddNewSimpleSource("loop_source");
            loopSource.loop = true;
            
            Animator(false);
        }

        private void OnShot(Weapon obj, AmmoData ammo) {
            var collider = main.GetComponent<Collider2D>();
            collider.enabled = true;
            // Disabling is queued on the UPDATE loop through SyncHelper rather than done now, so
            // each shot leaves the trigger live only briefly instead of until FireUp.
            SyncHelper.Add(() => {
                collider.enabled = false;
            }, Loops.UPDATE);
        }

        bool Hit(int layer) {
            return layer == Layers.ENEMY_COLLIDER || layer == Layers.ALLY_COLLIDER;
        }

        void TriggerEnter(GameObject go, Collider2D c) {
            // Only colliders carrying a CharacterPointer can be hit; all others return early.
            var p = c.gameObject.GetComponent<CharacterPointer>();
            if (p == null) {
                return;
            }

            var layer = c.gameObject.layer;
            if (Hit(layer)) {
                HitCharacter(p.pointer);
                
            }
        }
        

        void Animator(bool enabled) {
            Animator a = renderer.GetComponent<Animator>();
            if (a != null) {
                a.enabled = enabled;
            }
        }

        /// <summary>
        /// Hits are not deduplicated here: each trigger entry during an open window deals damage
        /// again.
        /// </summary>
        void HitCharacter(CharacterView target) {
            if (target.subCharacterView.characterData.hitBreak > 0) {
                // A target with a positive hitBreak gets a temporary "hit_shock" effect sourced
                // from itself and given that hitBreak value.
                EffectUtil.ApplyTemporary(target.character, new CommonCharacterData(target.character.subCharacter, null), "hit_shock", "", 1, target.subCharacterView.characterData.hitBreak);
            }

            var data = new CommonCharacterData(weapon.parent, null);
            var damage = weapon.GetDamage();
            // Damage is truncated to int, so 12.7 becomes 12.
            target.character.subCharacter.health.Injure((int) damage, weapon.weaponData.damageType, weapon.wasCritical);
            // On-hit effects are applied only if the target survived the damage; the owner's hash
            // code is passed to each Apply call.
            if (target.character.subCharacter.health.healthAmount > 0) {
                int hash = weapon.parent.parent.GetHashCode();
                foreach (var effect in weapon.weaponData.hitEffects) {
                    EffectUtil.Apply(target.character, data, effect, hash);
                }

                // Of the attacker's passive effects, only those whose applyTo is "ammo_hit" are
                // applied.
                foreach (var effect in data.characterData.passiveEffects) {
                    if (effect.applyTo == "ammo_hit") {
                        EffectUtil.Apply(target.character, data, effect, hash);
                    }
                }
            }
        }

        public override void CalcOrder(CharacterStateData state) {
           // The sorting order is three times addHand0OrderW1 minus one; for example, 2 gives 5.
           SpriteUtil.SetLayerAndOrder(renderer, SpriteUtil.LAYER_OBJECT, state.addHand0OrderW1 * 3 - 1);
        }

        public override void Update() {
            // The held flag and the frame time go to weapon.Fire every frame, whether or not fire
            // is held.
            weapon.Fire(fire, Time.deltaTime);
        }

        public override void Reset() {
            main.transform.localPosition = Vector3.zero;
            main.transform.localRotation = Quaternion.identity;
            main.transform.localScale = Vector3.one;
        }

        public override void FireDown(Vector2 crosshair) {
            crosshairPoint = crosshair;
            // The animator is switched on at every call, but the loop sound starts only on the
            // press that sets fire.
            Animator(true);
            if (!fire) {
                fire = true;
                if (future != null) {
                    future.Cancel();
                }
                future = audioPlayer.Play(
                    "loop_source",
                    weapon.weaponData.randomSound.GetRandom(),
                    true
                );
            }
        }

        public override void FireDown() {
            // Without a crosshair, aims one unit ahead along weaponAngle; for example, 90° gives a
            // point one unit above the weapon.
            Vector3 offset = Quaternion.Euler(0, 0, weaponAngle) * Vector2.right;
            Vector3 pointer = main.transform.position + offset;
            FireDown(pointer);
        }

        public override void FireUp() {
            // The collider is closed immediately on release, even if a queued disable is still
            // pending.
            main.GetComponent<Collider2D>().enabled = false;
            Animator(false);
            if (fire) {
                fire = false;

                if (future != null) {
                    future.Cancel();
                }
                audioPlayer.Play(
                    "0",
                     AudioClipHelper.RepoFind(weapon.weaponData.tailSound)
                );
            }
        }

        public override void Drop() {
            if (dropped) {
                return;
            }
            weapon.onShot -= OnShot;
            if (future != null) {
                future.Cancel();
            }
            base.Drop();
        }
    }
}
