/*
 * On Start, passes this object, LAYER_HIGH_TILE and add to SpriteUtil.SetLayerAndOrder.
 */
using Assets.game.util;
using UnityEngine;

namespace Assets.game.component.spriteOrder {
    internal class RenderHighLayerTile : RenderLayer {
        private void Start() {
            SpriteUtil.SetLayerAndOrder(gameObject, SpriteUtil.LAYER_HIGH_TILE, add, true);
        }
    }
}
