/*
 * Provides shared setup for projectiles. The constructor instantiates the prefab, which a passive
 * effect may swap, then hides it, adds a gravity-free Rigidbody2D and picks a bullet layer from
 * the owner's layer. Creators then call SetPoints to place and aim the projectile, assign
 * ammoBehaviour, and may call Modify to scale its stats. Subclasses read lastPosition,
 * hideShotDistance and the sprite renderer each frame and call Show once the shot should appear.
 * Drop releases the movement behaviour and destroys the instantiated object.
 */
using System.Collections.Generic;
using Assets.game.character.subCharacter;
using Assets.game.character.subCharacter._base;
using Assets.game.common;
using Assets.game.component.pointer;
using Assets.game.description.effect;
using Assets.game.description.shooting.ammo;
using Assets.game.shooting.move._base;
using Assets.game.util;
using TalteRel.unityEngine;
using TalteRel.unityEngine.behaviour;
using UnityEngine;

namespace Assets.game.shooting.ammo._base
{
    public abstract class AmmoBase : ControlLoopBehaviour
    {
        public readonly CommonCharacterData commonCharacterData;
        protected Vector2 lastPosition;
        protected float hideShotDistance;
        protected SpriteRenderer spriteRenderer;


        protected AmmoBase(AmmoData ammoData, CommonCharacterData commonCharacterData)
        {
            this.commonCharacterData = commonCharacterData;
            this.ammoData = ammoData;

            string prefab = null;
            // Every modify_ammo_appearance effect with an entry for this ammo's group overrides
            // the prefab; when several match, the last one in the list wins, and when none match
            // the ammo's own prefab is used.
            for (int i = 0; i < commonCharacterData.passiveEffects.Count; i++)
            {
                EffectData passiveEffect = commonCharacterData.passiveEffects[i];
                if (passiveEffect.applyTo == "modify_ammo_appearance" &&
                    passiveEffect.additionParams.TryGetValue(ammoData.group, out var prefabObj))
                    prefab = (string) prefabObj;
            }

            main = Object.Instantiate(ResCache.ammo.Load(prefab ?? ammoData.prefab));

            // The pointer component links the scene object back to this instance.
            var pointer = main.AddComponent<AmmoPointer>();
            pointer.pointer = this;

            spriteRenderer = main.GetComponent<SpriteRenderer>();
            // Starts invisible, children included; a subclass calls Show once the shot has moved
            // far enough.
            Hide();

            // Zero gravity, continuous collision detection so fast shots do not skip thin
            // colliders, and interpolation for smooth motion between physics steps.
            var rd = main.AddComponent<Rigidbody2D>();
            rd.gravityScale = 0;
            rd.mass = 0;
            rd.collisionDetectionMode = CollisionDetectionMode2D.Continuous;
            rd.interpolation = RigidbodyInterpolation2D.Interpolate;

            // Kept per instance so Modify can scale them without writing back to AmmoData.
            distance = ammoData.distance;
            impulse = ammoData.impulse;

            // Owners on the ally or enemy collider layer get the matching bullet layer; any other
            // owner layer keeps the generic BULLET layer.
            main.layer = Layers.BULLET;
            if (ownerLayer == Layers.ALLY_COLLIDER)
                main.layer = Layers.ALLY_BULLET;
            else if (ownerLayer == Layers.ENEMY_COLLIDER)
                main.layer = Layers.ENEMY_BULLET;
        }

        public GameObject main { get; private set; }
        public AmmoData ammoData { get; private set; }
        public int ownerLayer => commonCharacterData.layer;
        public AmmoBehaviourBase ammoBehaviour { get; set; }
        public Vector2 firePoint { get; private set; }
        public int damage { get; set; }
        public float distance { get; set; }
        public float impulse { get; set; }
        public int ownerHash { get; set; }
        public float noWallCollisionTime { get; set; }
        public abstract void HitCharacter(SubCharacterBaseView character);

        /// <summary>
        /// Puts the fire point, the starting lastPosition and the transform position at the same
        /// point. Rotates the object toward the crosshair in counterclockwise degrees within [0,
        /// 360), so a crosshair straight above gives 90. Stores the fire-to-shot distance that must
        /// be covered before the sprite shows.
        /// </summary>
        public void SetPoints(Vector2 firePoint, Vector2 shotPoint, Vector2 crosshair)
        {
            var t = main.transform;
            this.firePoint = lastPosition = t.position = firePoint;
            var d = crosshair - firePoint;
            var f = Vector2.SignedAngle(d, Vector2.right);
            var angle = f > 0 ? 360 - f : -f;
            main.transform.rotation = Quaternion.Euler(0, 0, angle);
            hideShotDistance = Vector2.Distance(firePoint, shotPoint);
        }

        public void LightPhysics()
        {
        }

        private void Hide()
        {
            spriteRenderer.enabled = false;
            for (var i = 0; i < main.transform.childCount; i++)
                main.transform.GetChild(i).gameObject.SetActive(false);
        }

        protected void Show()
        {
            spriteRenderer.enabled = true;
            for (var i = 0; i < main.transform.childCount; i++)
                main.transform.GetChild(i).gameObject.SetActive(true);
        }

        /// <summary>
        /// Null is ignored, and only modify_ammo effects are read. Distance, impulse and damage
        /// multiply and compound across effects, so damage 7 with 1.5 becomes 10 after truncation.
        /// Speed overwrites speedFactor1, so the last value wins, and ammoBehaviour must already be
        /// set. Other keys are skipped.
        /// </summary>
        public void Modify(List<EffectData> passiveEffects = null)
        {
            if (passiveEffects == null)
                return;

            foreach (var passiveEffect in passiveEffects)
            {
                if (passiveEffect.applyTo != "modify_ammo")
                    continue;

                foreach (var kv in passiveEffect.additionParams)
                {
                    switch (kv.Key)
                    {
                        case "distance":
                            distance *= System.Convert.ToSingle(kv.Value);
                            break;
                        case "impulse":
                            impulse *= System.Convert.ToSingle(kv.Value);
                            break;
                        case "speed":
                            ammoBehaviour.speedFactor1 = System.Convert.ToSingle(kv.Value);
                            break;
                        case "damage":
                            damage = (int) (damage * System.Convert.ToSingle(kv.Value));
                            break;
                    }
                }
            }
        }

        public override void Drop()
        {
            // Returns at once if already dropped; the movement behaviour may be null if it was
            // never assigned.
            if (dropped)
                return;

            ammoBehaviour?.Drop();
            Object.Destroy(main);
            base.Drop();
        }
    }
}
