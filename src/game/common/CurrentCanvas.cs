using UnityEngine;

namespace Assets.game.common {
    /// <summary>
    /// The UI canvas of the open scene: its object named "Canvas". The object is kept once found,
    /// so it is still reached while hidden (Find skips inactive objects); after a scene change the
    /// old one reads as null and the new scene's is looked up.
    /// </summary>
    public static class CurrentCanvas {
        private static GameObject canvas;

        public static GameObject Canvas() {
            if (canvas == null) canvas = GameObject.Find("Canvas");
            return canvas;
        }

        public static UnityEngine.Canvas CanvasObj() {
            return Canvas().GetComponent<UnityEngine.Canvas>();
        }

        public static RectTransform CanvasRect() {
            return Canvas().GetComponent<RectTransform>();
        }

        public static Transform CanvasTransform() {
            return Canvas().transform;
        }

        /// <summary>
        /// The canvas scale set by its scaler (1 at 1080 pixels high), for offsets given in
        /// reference pixels.
        /// </summary>
        public static float GetCanvasScaleX() {
            return CanvasRect().localScale.x;
        }
    }
}
