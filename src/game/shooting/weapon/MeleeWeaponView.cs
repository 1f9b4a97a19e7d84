/*
 * Drives a swung melee weapon. FireDown and FireUp only set a held flag, which Update passes to
 * weapon.Fire every frame. Each onShot clears the hit set, locks rotation, opens the weapon's
 * collider, plays a sound and runs the Smash coroutine. Smash spawns two swing objects: one that
 * reflects or drops enemy bullets, and one invisible one that hits characters. It then hides the
 * weapon and shows three rotated copies that are destroyed in turn to draw the sweep. All hit
 * paths share one set, so a character takes damage at most once per swing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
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
using TalteRel.unityEngine.transit;
using TalteRel.unityEngine.utils;
using UnityEngine;

namespace Assets.game.shooting.weapon {
    class MeleeWeaponView : WeaponViewBase {
        bool fire;

        CollisionTransit collisionTransit;
        Collider2D bulletCollider;

        /// <summary>
        /// Characters already struck in the current swing; the set is cleared when a shot starts
        /// and again when Smash ends.
        /// </summary>
        readonly HashSet<CharacterView> hitCharacters = new HashSet<CharacterView>();

        /// <summary>
        /// True from a fresh press until the first shot sound plays.
        /// </summary>
        bool firstShot;

        /// <summary>
        /// Holds running Smash coroutines so that Drop can cancel them.
        /// </summary>
        readonly FutureWatcher futureWatcher = new FutureWatcher();

        CharacterView characterView;
        /// <summary>
        /// Temporary rotated copies of main created by Smash; they are destroyed during the swing
        /// and again in Drop.
        /// </summary>
        GameObject mainCopy1, mainCopy2, mainCopy3;
        public MeleeWeaponView(Weapon weapon) : base(weapon) {
            weapon.onShot += OnShot;

            main.GetComponent<Collider2D>().enabled = false;
            
            var layer = weapon.parent.parent.layer;
            if (layer == Layers.ALLY_COLLIDER) {
                main.layer = Layers.ALLY_BULLET;
            } else if (layer == Layers.ENEMY_COLLIDER) {
                    main.layer = Layers.ENEMY_BULLET;
            }

            audioPlayer.Play(
                    "0",
                    weapon.weaponData.setActiveSound.GetRandom()
            );
        }

        public override void CalcOrder(CharacterStateData state) {
            SpriteUtil.SetLayerAndOrder(renderer, SpriteUtil.LAYER_OBJECT, initOrder + state.addHand0OrderW1Melee * 3 - 1);
            // The facing recorded here decides which outer copy Smash removes first.
            flip = state.flipX;
        }

        private void PlayShotSound() {
            // A fresh press plays firstSound once if one is configured. Every later shot, or every
            // shot when no firstSound is set, plays a random sound if the list isn't empty.
            if (firstShot && !string.IsNullOrEmpty(weapon.weaponData.firstSound)) {
                firstShot = false;
                AudioClip firstSound = AudioClipHelper.RepoFind(weapon.weaponData.firstSound);
                audioPlayer.Play("0", firstSound);
            } else if (weapon.weaponData.randomSound.Length > 0) {
                audioPlayer.Play("0", weapon.weaponData.randomSound.GetRandom());
            }
        }

        bool Hit(int layer) {
            return layer == Layers.ENEMY_COLLIDER || layer == Layers.ALLY_COLLIDER;
        }

        void HitEmeny(GameObject go, Collider2D c) {
            var p = c.gameObject.GetComponent<CharacterPointer>();
            if (p == null) {
                return;
            }

            var layer = c.gameObject.layer;
            if (Hit(layer)) {
                HitCharacter(p.pointer);
            }
        }

        CharacterView GetCharacterView() {
            // Looked up from the weapon's owner on first use, then cached.
            return characterView ?? (characterView = CharacterManager.GetView(weapon.parent.parent));
        }

        void HitCharacter(CharacterView target) {
            // Main's collider, the three copies and the invisible swing all report here; the set
            // limits each character to one hit per swing.
            if (hitCharacters.Contains(target)) {
                return;
            }
            hitCharacters.Add(target);

            // The push direction runs from the attacker to the target and is not normalized.
            Vector2 direction = target.GetPosition() - GetCharacterView().GetPosition();
            var data = new CommonCharacterData(weapon.parent, null);
            // A positive impulse pushes the target instead of applying hit_shock; the two never
            // apply together.
            if (weapon.weaponData.impulse > 0) {
                EffectUtil.ApplyInstant(target.character, data, "impulse", "", "direction", direction, "impulse", weapon.weaponData.impulse);
            } else {
                if (target.subCharacterView.characterData.hitBreak > 0) {
                    EffectUtil.ApplyTemporary(target.character, new CommonCharacterData(target.character.subCharacter, null), "hit_shock", "", 1, target.subCharacterView.characterData.hitBreak);
                }
            }
            var hp = weapon.GetDamage();
            // Damage is truncated to int. On-hit effects and "ammo_hit" passive effects follow
            // only if the target is still alive.
            target.character.subCharacter.health.Injure((int) hp, weapon.weaponData.damageType, weapon.wasCritical);
            if (target.character.subCharacter.health.healthAmount > 0) {
                int hash = weapon.parent.parent.GetHashCode();
                foreach (var effect in weapon.weaponData.hitEffects) {
                    EffectUtil.Apply(target.character, data, effect, hash);
                }

                foreach (var effect in data.characterData.passiveEffects) {
                    if (effect.applyTo == "ammo_hit") {
                        EffectUtil.Apply(target.character, data, effect, hash);
                    }
                }
            }
        }

        void OnShot(Weapon obj, AmmoData ammo) {
            hitCharacters.Clear();
            // blockRotation stays raised until Smash finishes.
            blockRotation = true;

            main.GetComponent<Collider2D>().enabled = true;
            PlayShotSound();
            futureWatcher.AddFuture(FutureUtils.Coroutine(Smash).Run());

        }

        void OnSwingHitEnemy(GameObject gameObject, Collider2D c, Vector2 normal) {
            HitEmeny(gameObject, c);
        }

        /// <summary>
        /// Only live enemy bullets carrying an AmmoPointer are handled; any other collision is
        /// ignored.
        /// </summary>
        void OnSwingBulletCollision(GameObject gameObject, Collider2D c, Vector2 normal) {
            if (c.gameObject.layer == Layers.ENEMY_BULLET) {
                var pointer = c.gameObject.GetComponent<AmmoPointer>();
                if (pointer != null) {
                    if (!pointer.pointer.dropped) {
                        // With reflectAmmo, a bullet not yet reflected raises the reflect
                        // achievement, is flagged, is moved to the ally bullet layer and is sent
                        // back along the swing normal. Without reflectAmmo the bullet is dropped.
                        if (weapon.weaponData.reflectAmmo) {
                            bool inEnemyBullet = c.gameObject.layer == Layers.ENEMY_BULLET;
                            bool notReflected = !pointer.pointer.ammoBehaviour.isReflected;
                            if (inEnemyBullet) {
                                if (notReflected) {
                                    GEvent.Call(AchievementID.KNIGHT_REFLECT);
                                    pointer.pointer.ammoBehaviour.isReflected = true;
                                    c.gameObject.layer = Layers.ALLY_BULLET;
                                    pointer.pointer.ammoBehaviour.Refrect(normal);
                                }
                            }
                        } else {
                            pointer.pointer.Drop();
                        }
                    }
                }
            }
        }

        IEnumerator<IFuture> Smash() {
            // The visible swing on layer 15 handles bullets; its twin on layer 29 has its renderer
            // disabled and handles characters.
            var swingObj = new MeleeWeaponSwingObject(weapon.weaponData.swingPrefab, weapon.weaponData.swingDistance, weaponAngle, GetCharacterView().GetPosition(), flip, 15, false, OnSwingBulletCollision);
            DroppableObjectManager.Add(swingObj);
            var swingObj1 = new MeleeWeaponSwingObject(weapon.weaponData.swingPrefab, weapon.weaponData.swingDistance, weaponAngle, GetCharacterView().GetPosition(), flip, 29, true, OnSwingHitEnemy);
            DroppableObjectManager.Add(swingObj1);

            // Copies of main, all on the ally bullet layer and routed to HitEmeny, stand in for
            // the weapon at three angles while it is hidden.
            mainCopy1 = UnityEngine.Object.Instantiate(main);
            mainCopy1.layer = Layers.ALLY_BULLET;
            mainCopy2 = UnityEngine.Object.Instantiate(main);
            mainCopy2.layer = Layers.ALLY_BULLET;
            mainCopy3 = UnityEngine.Object.Instantiate(main);
            mainCopy3.layer = Layers.ALLY_BULLET;
            mainCopy1.AddComponent<CollisionTransit>().onTriggerEnter2D = HitEmeny;
            mainCopy2.AddComponent<CollisionTransit>().onTriggerEnter2D = HitEmeny;
            mainCopy3.AddComponent<CollisionTransit>().onTriggerEnter2D = HitEmeny;

            main.SetActive(false);

            mainCopy1.transform.position = main.transform.position;
            // Copies sit at weaponAngle + 60, weaponAngle and weaponAngle − 60; for example, 30°
            // gives 90°, 30° and −30°.
            mainCopy1.transform.rotation = Quaternion.Euler(0, 0, weaponAngle + 60);
            mainCopy2.transform.position = main.transform.position;
            mainCopy2.transform.rotation = Quaternion.Euler(0, 0, weaponAngle);
            mainCopy3.transform.position = main.transform.position;
            mainCopy3.transform.rotation = Quaternion.Euler(0, 0, weaponAngle - 60);
         
            
            var tr = GetCharacterView().subCharacterView.mainObj.transform;
            // Parented to the character's main object so that they follow it during the swing.
            mainCopy1.transform.SetParent(tr);
            mainCopy2.transform.SetParent(tr);
            mainCopy3.transform.SetParent(tr);
            
            // Flipping swaps which outer copy goes first, so the sweep runs +60 → 0 → −60 normally
            // and −60 → 0 → +60 when flipped.
            GameObject copy1 = flip ? mainCopy3 : mainCopy1;
            GameObject copy3 = flip ? mainCopy1 : mainCopy3;

            // Each copy is removed after 0.016 s, about one frame at 60 fps; a 0.1 s pause follows
            // before the weapon reappears.
            yield return FutureUtils.Wait(0.016f).Run();
            UnityEngine.Object.Destroy(copy1);
            yield return FutureUtils.Wait(0.016f).Run();
            UnityEngine.Object.Destroy(mainCopy2);
            yield return FutureUtils.Wait(0.016f).Run();
            UnityEngine.Object.Destroy(copy3);

             yield return FutureUtils.Wait(0.1f).Run();
             main.SetActive(true);

             // The hit set is cleared again and the collider closed, ending this swing's hit
             // window.
             hitCharacters.Clear();
             blockRotation = false;
             main.GetComponent<Collider2D>().enabled = false;
        }

        public override void Reset() {
            main.transform.localPosition = Vector3.zero;
            main.transform.localRotation = Quaternion.Euler(0, 0, 180);
            main.transform.localScale = Vector3.one;
        }

        public override void FireDown(Vector2 crosshair) {
            crosshairPoint = crosshair;
            // firstShot is re-armed only on the press that changes fire from false to true.
            if (!fire) {
                firstShot = true;
            }
            fire = true;
        }

        public override void FireDown() {
            Vector3 offset = Quaternion.Euler(0, 0, weaponAngle) * Vector2.right;
            Vector3 pointer = main.transform.position + offset;
            FireDown(pointer);
        }

        public override void FireUp() {
            fire = false;
        }

        public override void Update() {
            weapon.Fire(fire, Time.deltaTime);
        }

        public override void Drop() {
            if (dropped) {
                return;
            }
            // Copies are destroyed here as well in case Drop interrupts Smash before it removes
            // them.
            UnityEngine.Object.Destroy(mainCopy1);
            UnityEngine.Object.Destroy(mainCopy2);
            UnityEngine.Object.Destroy(mainCopy3);
           
            // Cancelling stops a pending Smash from reactivating main after base.Drop destroys it.
            futureWatcher.CancelFutures();
            weapon.onShot -= OnShot;
            base.Drop();

        }
    }
}
