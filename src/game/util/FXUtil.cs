/*
 * Spawns an effect prefab loaded through the cache. The copy removes itself after a lifetime and
 * uses one sorting layer and order throughout its hierarchy.
 */
using UnityEngine;
using Assets.game.common;
using Assets.game.component.destroy;

namespace Assets.game.util {
    public static class FXUtil {
        public static GameObject Create(string fxPath, float lifeTime, Vector2 position, int sprLayer, int sortingOrder = 0, GameObject parent = null) {
            GameObject origFx = ResCache.fx.Load(fxPath);
            GameObject go = GameObject.Instantiate(origFx);
            go.AddComponent<DestroyAfterTime>().time = lifeTime;
            go.transform.position = position;
            SpriteUtil.SetLayerAndOrder(go, sprLayer, sortingOrder, true);
            if (parent != null) {
                // With worldPositionStays false, the position set above becomes the local offset
                // from the parent.
                go.transform.SetParent(parent.transform, false);
            }

            return go;
        }
    }
}
