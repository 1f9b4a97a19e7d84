/*
 * Short-lived droppable that shows a ripple effect at a point. About 0.2 seconds later it removes
 * nearby projectiles that don't belong to the given layer, then drops itself.
 */
using System.Collections.Generic;
using Assets.game.common;
using Assets.game.manager;
using Assets.game.shooting.ammo._base;
using Assets.game.util;
using TalteRel.unityEngine;
using TalteRel.unityEngine._base;
using UnityEngine;

namespace Assets.game.skills.psi {
    class DestroyAmmoDroppable : DroppableItemBase {
        public DestroyAmmoDroppable(Vector2 position, float range, int layer) {
            var fx = Object.Instantiate(ResCache.fx.Load("prefab/FX/ripple/RippleFX"), position, Quaternion.identity) as GameObject;
            SpriteUtil.SetLayerAndOrder(fx, SpriteUtil.LAYER_FX, 100);
            Timer.Create(0.2f, () => {
                foreach (AmmoBase ammoBase in new List<AmmoBase>(AmmoManager.collection)) {
                    if(ammoBase.ownerLayer == layer)
                        continue;
                    // Ammo exactly at the range is still destroyed. With range 5, a shot 5 units
                    // away is dropped and one 5.1 units away survives.
                    if(Vector2.Distance(position, ammoBase.main.transform.position) > range)
                        continue;

                    ammoBase.Drop();
                }

                Drop();
            }, this);
        }
    }
}
