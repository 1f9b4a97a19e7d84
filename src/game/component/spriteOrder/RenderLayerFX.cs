/*
 * On Start, passes this object, LAYER_FX and add to SpriteUtil.SetLayerAndOrder.
 */
using Assets.game.util;
using UnityEngine;

namespace Assets.game.component.spriteOrder {
    public class RenderLayerFX : RenderLayer {
        private void Start() {
            SpriteUtil.SetLayerAndOrder(gameObject, SpriteUtil.LAYER_FX, add, true);
        }
    }
}
