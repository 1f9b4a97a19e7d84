/*
 * On Start, passes this object, LAYER_HIGH_FX and add to SpriteUtil.SetLayerAndOrder.
 */
using Assets.game.util;
using UnityEngine;

namespace Assets.game.component.spriteOrder {
    internal class RenderLayerHighFX : RenderLayer {
        private void Start() {
            SpriteUtil.SetLayerAndOrder(gameObject, SpriteUtil.LAYER_HIGH_FX, add, true);
        }
    }
}
