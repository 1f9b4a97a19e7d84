/*
 * On Start, passes this object, LAYER_TILE and add to SpriteUtil.SetLayerAndOrder.
 */
using Assets.game.util;
using UnityEngine;

namespace Assets.game.component.spriteOrder {
    internal class RenderLayerTile : RenderLayer {
        private void Start() {
            SpriteUtil.SetLayerAndOrder(gameObject, SpriteUtil.LAYER_TILE, add, true);
        }
    }
}
