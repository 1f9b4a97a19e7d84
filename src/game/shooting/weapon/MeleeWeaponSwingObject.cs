/*
 * Spawns a short-lived swing hitbox. The swing prefab is placed swingDistance out from a position
 * along weaponAngle, made a trigger on the given layer, and forwards each trigger entry to a
 * callback together with a normal. The swing either fades out or stays invisible, and is dropped
 * after 0.3 s either way.
 */
using Assets.game.common;
using Assets.game.future;
using Assets.game.util;
using TalteRel.common;
using TalteRel.common.future;
using TalteRel.unityEngine;
using TalteRel.unityEngine._base;
using TalteRel.unityEngine.transit;
using UnityEngine;

namespace Assets.game.shooting.weapon {
    class MeleeWeaponSwingObject : DroppableItemBase {

        readonly GameObject swing;
        IFuture future;
        public MeleeWeaponSwingObject(string swingPrefab, float swingDistance, float weaponAngle, Vector2 position, bool flip, int layer, bool disableRenderer, System.Action<GameObject, Collider2D, Vector2> onCollision) {
            swing = UnityEngine.Object.Instantiate(ResCache.ammo.Load(swingPrefab));

            // Polar offset in degrees; for example, angle 90 and distance 2 give (0, 2).
            float x = Mathf.Cos(Mathf.PI * (float)weaponAngle / 180) * swingDistance;
            float y = Mathf.Sin(Mathf.PI * (float)weaponAngle / 180) * swingDistance;

            swing.transform.position = position + new Vector2(x, y);
            swing.transform.rotation = Quaternion.Euler(0, 0, weaponAngle);

            // The normal is the swing direction reversed, pointing back toward the origin
            // position; angle 0 gives (-1, 0).
            Vector3 normal = Quaternion.Euler(0, 0, weaponAngle) * Vector2.left;

            var collider = swing.GetComponent<Collider2D>();
            collider.isTrigger = true;
            var transit = swing.AddComponent<CollisionTransit>();
            transit.onTriggerEnter2D = (GameObject go, Collider2D c) => {
                onCollision.Invoke(go, c, normal);
            };
            swing.layer = layer;
            SpriteUtil.SetLayerAndOrder(swing, SpriteUtil.LAYER_FX, 0);

            if (!disableRenderer) {
                // flipY is only forced off when not flipped; otherwise the prefab's own setting
                // stays.
                if (!flip) {
                    swing.GetComponent<SpriteRenderer>().flipY = false;
                }
                // When the alpha future finishes, its listener destroys the swing and clears the
                // handle, so Drop has nothing left to cancel.
                future = new SpriteAlphaFuture(swing.GetComponent<SpriteRenderer>(), 1f, 0, 0.15f).Run().AddListener((IFuture f) => {
                    UnityEngine.Object.Destroy(swing);
                    future = null;
                });
            } else {
                swing.GetComponent<SpriteRenderer>().enabled = false;
            }
            // When the renderer is disabled no fade runs, so this timer is the only thing that
            // removes the swing.
            Timer.Create(0.3f, Drop, this);

        }

        public override void Drop() {
            if (dropped) {
                return;
            }
            if (future != null) {
                future.Cancel();
            }
            UnityEngine.Object.Destroy(swing);
            base.Drop();
        }

    }
}
