/*
 * Runs a standard projectile every frame once its movement behaviour has been assigned. The
 * behaviour advances the position, while this class tracks distance travelled to reveal the
 * sprite, leave surface patches and expire past its range. Physics collisions with bullet-layer
 * colliders go to HitWall, which ricochets, explodes, leaves dust or ignores that collider for a
 * while. Character hits arrive through HitCharacter, which applies damage and effects and counts
 * penetrations. The ending paths call Drop, which removes the collision hook before the base class
 * destroys the object.
 */
using Assets.game.character.model;
using Assets.game.character.subCharacter;
using Assets.game.character.subCharacter._base;
using Assets.game.common;
using Assets.game.common.audio;
using Assets.game.component.destroy;
using Assets.game.description;
using Assets.game.description.character;
using Assets.game.description.shooting.ammo;
using Assets.game.effect;
using Assets.game.effect.surface._base;
using Assets.game.factory;
using Assets.game.manager;
using Assets.game.shooting.ammo._base;
using Assets.game.util;
using TalteRel.unityEngine;
using TalteRel.unityEngine.loop;
using TalteRel.unityEngine.transit;
using TalteRel.unityEngine.utils;
using UnityEngine;

namespace Assets.game.shooting.ammo
{
    public class SimpleAmmo : AmmoBase
    {
        private CollisionTransit collisionTransit;
        /// <summary>
        /// Characters passed through so far, compared against ammoData.penetrate in HitCharacter.
        /// </summary>
        private int penetrateCounter;
        /// <summary>
        /// Ricochets used so far, compared against ammoData.ricochet in HitWall.
        /// </summary>
        private int ricochetCounter;
        /// <summary>
        /// Distance since the last surface check; reset to zero each time it exceeds
        /// ammoData.distanceBetween.
        /// </summary>
        private float surfaceDistanceCounter;
        /// <summary>
        /// Total distance moved since firing, summed from per-frame deltas; drives the range limit
        /// and is passed to hit effects.
        /// </summary>
        private float travelDistance;
        /// <summary>
        /// Contact point of the last ricochet, used to avoid reflecting twice at nearly the same
        /// spot.
        /// </summary>
        private Vector2 lastRicochetPoint;


        public SimpleAmmo(AmmoData ammoData, CommonCharacterData commonCharacterData) : base(ammoData,
            commonCharacterData)
        {
            collisionTransit = main.AddComponent<CollisionTransit>();
            collisionTransit.onCollisionEnter2D = CollisionEnter;
            // Update dereferences ammoBehaviour, so the behaviour must be assigned before the
            // first update frame.
            LoopOn(Loops.UPDATE, Update);
            Play();
        }

        private void Update()
        {
            if (!ammoBehaviour.Complete())
                ammoBehaviour.CalcPosition();
            else
            {
                // A grenade that finishes its movement explodes where it stops, while other types
                // just vanish. The return matters because Drop destroys the object that the rest
                // of Update reads.
                if (ammoBehaviour.type == "grenade")
                    MakeExplosion(main.transform.position);

                Drop();
                return;
            }

            SpriteUtil.SetLayerAndOrder(spriteRenderer, SpriteUtil.LAYER_OBJECT,
                SpriteUtil.GetYOrder(main.transform.position.y), false);

            // The sprite stays hidden until the ammo is hideShotDistance from the fire point; on
            // reveal, the behaviour's additional speed is reset.
            if (!spriteRenderer.enabled && Vector2.Distance(firePoint, main.transform.position) >= hideShotDistance)
            {
                Show();
                ammoBehaviour.ResetAdditionSpeed();
            }

            // lastPosition is updated only after this delta is taken, so each frame adds just the
            // distance moved since the previous frame.
            float delta = Vector2.Distance(main.transform.position, lastPosition);
            travelDistance += delta;
            if (ammoData.surfaceData != null)
            {
                surfaceDistanceCounter += delta;
                if (surfaceDistanceCounter > ammoData.distanceBetween)
                {
                    surfaceDistanceCounter = 0;

                    float probability;
                    // Within the first 0.32 units the chance is capped at 0.15: a surface
                    // probability of 0.4 becomes 0.15 near the muzzle and stays 0.4 beyond it.
                    if (travelDistance < 0.32f)
                        probability = Mathf.Min(0.15f, ammoData.surfaceProbability);
                    else
                        probability = ammoData.surfaceProbability;
                    // A patch spawns only if the roll succeeds and no wall collider lies within
                    // 0.16 of the current position.
                    if (RandomUtil.Check(probability) &&
                        Physics2D.OverlapCircleAll(main.transform.position, 0.16f,
                            1 << Layers.WALL_COLLIDER).Length == 0)
                    {
                        var dpsItem = DynamicSurfaceFactory.Build(main.transform.position, ammoData.surfaceData,
                            commonCharacterData);
                        DroppableObjectManager.Add(dpsItem);
                    }
                }
            }

            lastPosition = main.transform.position;

            // Range is clamped to [0.72, 10]: a distance of 15 ends the shot after 10 units, and a
            // distance of 0.5 after 0.72. Drop here does not return, so the countdown below still
            // ticks this frame.
            float distanceLimit = Mathf.Min(10, distance);
            distanceLimit = Mathf.Max(0.72f, distanceLimit);
            if (travelDistance > distanceLimit)
                Drop();


            // Counts down the window during which wall hits are passed through instead of ending
            // the shot; see HitWall.
            noWallCollisionTime -= Time.deltaTime;
        }


        private void MakeExplosion(Vector2 position)
        {
            // Ammo without explosion data produces no explosion, so callers need not check for it.
            if (ammoData.explosion != null)
            {
                var explosionBase = ExplosionFactory.Build(position, ammoData.explosion, commonCharacterData, damage);
                explosionBase.Explode();
            }
        }

        protected virtual void HitWall(GameObject go, Collision2D c)
        {
            // Each wall hit within the allowance uses up one ricochet even if no contact
            // qualifies: with ricochet 2, the first two hits may reflect and the third always ends
            // the shot or passes through.
            if (ricochetCounter < ammoData.ricochet)
            {
                ricochetCounter++;
                // handle ricochet
                foreach (var contactPoint2D in c.contacts)
                {
                    // A contact within 0.1 of the previous ricochet point is skipped, so the same
                    // wall touch reported again does not reflect twice; the first qualifying
                    // contact reflects along its normal and returns.
                    if (Vector2.Distance(lastRicochetPoint, contactPoint2D.point) > 0.1f)
                    {
                        lastRicochetPoint = contactPoint2D.point;
                        ammoBehaviour.Refrect(contactPoint2D.normal);
                        return;
                    }
                }
            }

            // Without contact points, neither explosion nor dust is produced.
            if (c.contacts.Length > 0)
            {
                MakeExplosion(c.contacts[0].point);
                AmmoDust(c.contacts[0]);
            }

            // While the no-wall window is open, the projectile keeps flying and only this collider
            // is ignored for the remaining time; otherwise the hit ends the shot.
            if (noWallCollisionTime > 0)
                IgnoreCollisionWithOtherCollider(c.collider, noWallCollisionTime);
            else
                Drop();
        }

        /// <summary>
        /// Returns the direction's counterclockwise angle in [0, 360): up gives 90, and down gives
        /// 270, because SignedAngle returns +90 from down to right and 360 - 90 is 270.
        /// </summary>
        private static float GetAngle(Vector2 direction)
        {
            var f = Vector2.SignedAngle(direction, Vector2.right);
            return f > 0 ? 360 - f : -f;
        }

        private void AmmoDust(ContactPoint2D cp)
        {
            if (string.IsNullOrEmpty(ammoData.ammoDust))
                return;

            var t = ResCache.ammo.Load(ammoData.ammoDust);
            GameObject ad = Object.Instantiate(t);

            // Exact axis normals get a fixed rotation and push the dust 0.12 out along the normal;
            // a left normal keeps the prefab's rotation. Any other normal places the dust 0.12
            // back along the ammo's initial direction, turned to face that direction.
            if (cp.normal == Vector2.down)
            {
                ad.transform.rotation = Quaternion.Euler(0, 0, 90);
                ad.transform.position = cp.point + Vector2.down * 0.12f;
            }
            else if (cp.normal == Vector2.up)
            {
                ad.transform.rotation = Quaternion.Euler(0, 0, -90);
                ad.transform.position = cp.point + Vector2.up * 0.12f;
            }
            else if (cp.normal == Vector2.left)
                ad.transform.position = cp.point + Vector2.left * 0.12f;
            else if (cp.normal == Vector2.right)
            {
                ad.transform.rotation = Quaternion.Euler(0, 0, 180);
                ad.transform.position = cp.point + Vector2.right * 0.12f;
            }
            else
            {
                ad.transform.rotation = Quaternion.Euler(0, 0, GetAngle(ammoBehaviour.initalSpeed));
                ad.transform.position = cp.point + ammoBehaviour.initalSpeed.normalized * -.12f;
            }

            // The dust sound plays from its own object at the dust's position, using a random clip
            // from soundDust.
            var go = new GameObject("dustSound");
            var ds = go.AddComponent<DestroyAfterSoundPlayback>();
            go.transform.position = ad.transform.position;
            ds.Set3DSound(3);
            ds.clip = AudioClipHelper.GetRandom(ammoData.soundDust);
        }

        private void Hit(SubCharacterBaseView target)
        {
            // Impulse and hit shock are exclusive. Any positive impulse applies a temporary
            // impulse effect along the initial velocity. Hit shock applies only when there is no
            // impulse, the ammo allows it and the target's hitBreak is positive.
            if (impulse > 0)
            {
                var ch = target.subCharacter.parent;
                var dir = ammoBehaviour.initalSpeed;
                EffectUtil.ApplyTemporary(ch, commonCharacterData, "impulse", string.Empty, 1, .3f,
                    "direction", dir, "impulse", impulse);
            }
            else if (!ammoData.noHitBreak && target.characterData.hitBreak > 0)
            {
                EffectUtil.ApplyTemporary(target.subCharacter.parent, commonCharacterData, "hit_shock",
                    string.Empty, 1, target.characterData.hitBreak);
            }

            // Bonus damage grows linearly with distance from the fire point, capped at
            // damageByDistance. With damageByDistance 4 and distanceFactor 6, a target 2 away gets
            // +3 and a target 10 away gets +6. The sum is truncated to int, and no damage is dealt
            // without weapon data.
            float dmg = damage;
            if (commonCharacterData.weaponData != null)
            {
                if (commonCharacterData.weaponData.damageByDistance > 0)
                {
                    float distance = Vector2.Distance(firePoint, target.GetPosition());
                    if (distance > commonCharacterData.weaponData.damageByDistance)
                        distance = commonCharacterData.weaponData.damageByDistance;

                    dmg += distance / commonCharacterData.weaponData.damageByDistance *
                           commonCharacterData.weaponData.distanceFactor;
                }

                target.subCharacter.health.Injure((int) dmg, commonCharacterData.weaponData.damageType,
                    commonCharacterData.wasCritical);
            }

            // Hit effects and ammo_hit passive effects are applied only if the target survived the
            // damage.
            if (target.subCharacter.health.healthAmount > 0)
            {
                foreach (var ed in ammoData.hitEffects)
                    EffectUtil.Apply(target.subCharacter.parent, commonCharacterData, ed, ownerHash,
                        "_distanceFromStartPoint", travelDistance);

                foreach (var ed in commonCharacterData.passiveEffects)
                    if (ed.applyTo == "ammo_hit")
                        EffectUtil.Apply(target.subCharacter.parent, commonCharacterData, ed, ownerHash);
            }
        }


        private void IgnoreCollisionWithOtherCollider(Collider2D collider, float time)
        {
            var mainCollider = main.GetComponent<Collider2D>();
            Physics2D.IgnoreCollision(mainCollider, collider);
            Timer.Create(time, () =>
            {
                // The colliders may be destroyed before the timer fires, hence the null checks
                // before collision between them is restored.
                if (mainCollider != null && collider != null)
                    Physics2D.IgnoreCollision(mainCollider, collider, false);
            }, this);
        }

        public override void HitCharacter(SubCharacterBaseView character)
        {
            Hit(character);

            // The ammo passes through penetrate characters and stops on the next one: with
            // penetrate 1, the first hit raises the counter and the second explodes and drops.
            if (penetrateCounter < ammoData.penetrate)
                penetrateCounter++;
            else
            {
                MakeExplosion(main.transform.position);
                Drop();
            }
        }

        private void CollisionEnter(GameObject go, Collision2D c)
        {
            // Only collisions with colliders on the three bullet collider layers are handled here,
            // and they are treated as walls; any other collision is ignored by this handler.
            if (c.collider.gameObject.layer == Layers.BULLET_COLLIDER ||
                c.collider.gameObject.layer == Layers.ALLY_BULLET_COLLIDER ||
                c.collider.gameObject.layer == Layers.ENEMY_BULLET_COLLIDER)
                HitWall(go, c);
        }

        public override void Drop()
        {
            if (dropped)
                return;

            // Object.Destroy takes effect later in the frame, so the callback is cleared first to
            // keep collisions in between from reaching a dropped projectile.
            collisionTransit.onCollisionEnter2D = null;
            Object.Destroy(collisionTransit);
            base.Drop();
        }
    }
}
