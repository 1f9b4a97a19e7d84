/*
 * Sets sprite and particle sorting for the game. Sorting layer IDs are resolved once by name, and
 * a y-based sorting order makes lower objects draw over higher ones. Helpers apply a layer and
 * order to one renderer or to a whole hierarchy.
 */
using UnityEngine;
using Assets.game.component.camera;

namespace Assets.game.util {
    static class SpriteUtil {
        /// <summary>
        /// Resolved from the project's sorting layer names when the class is first used.
        /// </summary>
        public static int LAYER_TILE = UnityEngine.SortingLayer.NameToID("TILE");
        public static int LAYER_OBJECT = UnityEngine.SortingLayer.NameToID("OBJECT");
        public static int LAYER_FX = UnityEngine.SortingLayer.NameToID("FX");
        public static int LAYER_HIGH_TILE = UnityEngine.SortingLayer.NameToID("HIGH_TILE");
        public static int LAYER_HIGH_OBJECT = UnityEngine.SortingLayer.NameToID("HIGH_OBJECT");
        public static int LAYER_TEXT = UnityEngine.SortingLayer.NameToID("TEXT");
        public static int LAYER_HIGH_FX = UnityEngine.SortingLayer.NameToID("HIGH_FX");

        /// <summary>
        /// Additions to a character's sorting order; the player's character sorts over others at
        /// the same height.
        /// </summary>
        public enum SortingLayer {
            Player = 1
        }

        public static float GetPPU() {
            return PixelPerfectCamera.instance.pixelsPerUnit;
        }

        public static float GetTileSize() {
            // World units per tile; all the y-order math uses it.
            return 0.16f;
        }

        /// <summary>
        /// Each tile row further down adds 40, and each quarter tile within a row adds 10, so the
        /// quarter steps 0..3 add 0..30. For example, up to float rounding, y = -0.40 gives (0.40 -
        /// 0.08) / 0.16 = 2.0 and order 80, while y = -0.48 gives 2.5, which is row 2 plus step 2
        /// and order 100. The half-tile shift puts the row boundaries at y = -0.08, -0.24 and so
        /// on.
        /// </summary>
        public static int GetYOrder(float yPos) {
            float tileIndex = ((-yPos - GetTileSize() / 2) / GetTileSize());
            var intTileIndex = (int) tileIndex;
            var yOrder = (int) ((tileIndex % 1) * GetTileSize() / (GetTileSize() / 4));
            // For y above -0.08 the index is negative, and the int cast truncates toward zero. So
            // an index of -0.5 becomes row 0 with a quarter step of -2, giving -20.
            return intTileIndex * 40 + yOrder * 10;
        }

        public static int GetYOrder(int yPosTile) {
            // Counts whole rows only: row k gives 40k, the same value the float version gives at
            // the upper boundary of its row k.
            return (yPosTile * 40);
        }

        public static void SetLayerAndOrder(this GameObject go, int layer, int order = 0, bool recursive = false) {
            // Without recursion, only the sprite and particle renderers on this object itself
            // change, and children are left untouched.
            if (!recursive) {
                SpriteRenderer renderer = go.GetComponent<SpriteRenderer>();
                if (renderer != null) {
                    renderer.sortingLayerID = layer;
                    renderer.sortingOrder = order;
                }

                ParticleSystemRenderer partRenderer = go.GetComponent<ParticleSystemRenderer>();
                if (partRenderer != null) {
                    partRenderer.sortingLayerID = layer;
                    partRenderer.sortingOrder = order;
                }
            }
            else {
                SetLayerRecursive(go, layer, order);
            }
        }

        public static void SetLayerAndOrder(Transform t, int layer, int order, bool recursive = false) {
            SetLayerAndOrder(t.gameObject, layer, order, recursive);
        }

        /// <summary>
        /// Without recursion, only this renderer changes, not a particle renderer on the same
        /// object.
        /// </summary>
        public static void SetLayerAndOrder(this SpriteRenderer renderer, int layer, int order, bool recursive = false) {
            if (!recursive) {
                renderer.sortingLayerID = layer;
                renderer.sortingOrder = order;
            }
            else {
                SetLayerRecursive(renderer.gameObject, layer, order);
            }
        }

        /// <summary>
        /// Every SpriteRenderer and ParticleSystemRenderer in the hierarchy ends up with the same
        /// layer and order. Leaf children are handled inline instead of by a further call, with the
        /// same result.
        /// </summary>
        private static void SetLayerRecursive(GameObject go, int layer, int order) {
            SpriteRenderer renderer = go.GetComponent<SpriteRenderer>();
            if (renderer != null) {
                renderer.sortingLayerID = layer;
                renderer.sortingOrder = order;
            }

            ParticleSystemRenderer partRenderer = go.GetComponent<ParticleSystemRenderer>();
            if (partRenderer != null) {
                partRenderer.sortingLayerID = layer;
                partRenderer.sortingOrder = order;
            }

            int childCount = go.transform.childCount;
            for (int i = 0; i < childCount; i++) {
                Transform child = go.transform.GetChild(i);
                if (child.childCount > 0) {
                    SetLayerRecursive(child.gameObject, layer, order);
                }
                else {
                    SpriteRenderer goRenderer = child.GetComponent<SpriteRenderer>();
                    if (goRenderer != null) {
                        goRenderer.sortingLayerID = layer;
                        goRenderer.sortingOrder = order;
                    }

                    ParticleSystemRenderer goPartRenderer = child.GetComponent<ParticleSystemRenderer>();
                    if (goPartRenderer != null) {
                        goPartRenderer.sortingLayerID = layer;
                        goPartRenderer.sortingOrder = order;
                    }
                }
            }
        }
    }
}
