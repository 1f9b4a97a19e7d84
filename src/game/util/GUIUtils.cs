/*
 * Shortcuts that fetch the RectTransform component of a GameObject or Transform, returning null
 * when none is attached.
 */
using UnityEngine;

namespace Assets.game.util {
    public static class GUIUtils {
        public static RectTransform RectTransform(GameObject go) {
            return go.GetComponent<RectTransform>();
        }

        public static RectTransform RectTransform(Transform t) {
            return t.GetComponent<RectTransform>();
        }
    }
}
