/*
 * Common base for weapon views. It instantiates the weapon's prefab, finds the hand, fire and shot
 * points under its Image child, and sets up an audio player with five named 3D sources that
 * subclasses play through. Subclasses supply firing, update, reset and sorting. The base offers
 * shot effects, particle flipping and hand positions, and its Drop releases the audio and destroys
 * the prefab instance only once.
 */
using System;
using System.Collections.Generic;
using Assets.game.component.destroy;
using Assets.game.description.character;
using Assets.game.description.effect;
using Assets.game.util;
using UnityEngine;
using TalteRel.common.future.utils;
using TalteRel.common.future;
using TalteRel.unityEngine._base;
using Assets.game.shooting.model;
using Assets.game.common.audio;

namespace Assets.game.shooting.weapon._base {
    public abstract class WeaponViewBase : DroppableItemBase {
        protected GameObject weaponHand0;
        protected GameObject weaponHand1;
        protected GameObject firePoint;
        protected GameObject shotPoint;
        protected bool flip;
        protected SpriteRenderer renderer;
        protected int initOrder;
        protected AudioPlayer audioPlayer;

        public List<EffectData> additionShotEffect = new List<EffectData>();

        public GameObject main { get; private set;  }
        public bool blockRotation { get; protected set; }
        public Vector2 crosshairPoint { get; protected set; }
        public bool useHand0 => weaponHand0 != null;
        public bool useHand1 => weaponHand1 != null;
        public Weapon weapon { get; private set; }
        public float weaponAngle { get; set; }
        public string type { get; protected set; }

        protected WeaponViewBase(Weapon weapon) {
            this.weapon = weapon;
            main = UnityEngine.Object.Instantiate(Resources.Load<GameObject>(weapon.weaponData.prefab));
            // Image, Image/Hand0 and Image/Fire must exist in the prefab; if one is missing, a
            // null reference is thrown here.
            renderer = main.transform.Find("Image").GetComponent<SpriteRenderer>();
            weaponHand0 = main.transform.Find("Image/Hand0").gameObject;
            firePoint = main.transform.Find("Image/Fire").gameObject;
            // The shot point is optional; without it MakeShotEffect does nothing.
            var assignedShotPoint = main.transform.Find("Image/Shot");
            if (assignedShotPoint != null) {
                shotPoint = assignedShotPoint.gameObject;
            }
            // Only "range2" weapons get a second hand point; for any other weapon useHand1 is
            // false and GetHand1 can't be used.
            if (weapon.weaponData.handType == "range2") {
                weaponHand1 = main.transform.Find("Image/Hand1").gameObject;
            }

            // Sources are addressed by name; for example, subclasses play one-shots on "0".
            audioPlayer = new AudioPlayer("audio_player", main.transform);
            Set3DSound(audioPlayer.AddNewSimpleSource("0"));
            Set3DSound(audioPlayer.AddNewSimpleSource("0tail"));
            Set3DSound(audioPlayer.AddNewSimpleSource("1"));
            Set3DSound(audioPlayer.AddNewSimpleSource("1tail"));
            Set3DSound(audioPlayer.AddNewSimpleSource("shot_complete"));
        }

        /// <summary>
        /// Mostly 3D (blend 0.8), fading linearly between 1 and 3 units.
        /// </summary>
        private void Set3DSound(AudioSource source) {
            source.spatialize = true;
            source.spatialBlend = 0.8f;
            source.rolloffMode = AudioRolloffMode.Linear;
            source.minDistance = 1f;
            source.maxDistance = 3f;
        }

        public void MakeShotEffect(float angle, bool attachToParent) {
            if (shotPoint == null || string.IsNullOrEmpty(weapon.weaponData.shotPrefab)) {
                return;
            }
            // The effect prefab is loaded from Resources and given DestroyAfterPlayback, so it
            // removes itself.
            GameObject main = Resources.Load<GameObject>(weapon.weaponData.shotPrefab);
            GameObject inst = UnityEngine.Object.Instantiate(main);
            // Attached effects follow the shot point as the weapon moves; detached ones stay where
            // they spawned.
            if (attachToParent) {
                inst.transform.SetParent(shotPoint.transform);
                inst.transform.localPosition = Vector3.zero;
            }
            else {
                inst.transform.position = shotPoint.transform.position;
            }
            inst.transform.rotation = Quaternion.Euler(0, 0, angle);
            inst.AddComponent<DestroyAfterPlayback>();
            // Sorted one above the weapon sprite on the same layer; for example, order 4 gives 5.
            SpriteUtil.SetLayerAndOrder(inst, renderer.sortingLayerID, renderer.sortingOrder + 1);
        }

        public void SetInitOrder(int order) {
            initOrder = order;
        }

        public void FlipParticles(Vector3 scale) {
            // Each active particle system on the sprite object or below it gets the same local
            // scale, such as (-1, 1, 1) to mirror.
            ParticleSystem[] systems = renderer.GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem system in systems) {
                system.gameObject.transform.localScale = scale;
            }
        }

        public abstract void Reset();

        public void SetWeaponAngle(float fireAngle) {
            weaponAngle = fireAngle;
        }

       public Vector2 GetHand0() {
            return weaponHand0.transform.position;
        }

        public Vector2 GetHand1() {
            return weaponHand1.transform.position;
        }

        public abstract void FireDown(Vector2 crosshair);
        public abstract void FireDown();
        public abstract void FireUp();
        public abstract void Update();
        public abstract void CalcOrder(CharacterStateData state);

        /// <summary>
        /// Guarded so that a second Drop does nothing; the audio player is dropped before main is
        /// destroyed.
        /// </summary>
        public override void Drop() {
            if (dropped) {
                return;
            }
            audioPlayer.Drop();
            UnityEngine.Object.Destroy(main);
            base.Drop();
        }

    }
}
