/*
 * Sizes an orthographic camera so each world unit spans a whole number of screen pixels, and snaps
 * positions to that pixel grid. The zoom is the larger of screen width over target width and
 * screen height over target height, rounded down and at least 1. It is recomputed whenever Update
 * sees the screen size change. ConvertToPerfect uses the pixels per unit from the latest resize.
 */
using UnityEngine;

namespace Assets.game.component.camera {
    public class PixelPerfectCamera : MonoBehaviour {
        #region Fields

        public static PixelPerfectCamera instance;

        public Vector2 targetViewportSizeInPixels = new Vector2(480f, 320f);
        public float pixelsPerUnit = 100;

        private Camera cam;
        private int currentScreenWidth;
        private int currentScreenHeight;
        private float pixelLockedPPU = 100;
        private Vector2 winSize;

        #endregion
        #region Methods

        void Awake() {
            instance = this;
        }

        void Start() {
            cam = GetComponent<Camera>();

            if(!cam) {
                Debug.LogWarning("No camera for pixel perfect cam to use");
                return;
            }

            cam.orthographic = true;

            ResizeCamToTargetSize();
        }

        private void ResizeCamToTargetSize() {

            // At 1920 by 1080 with a 480 by 320 target, the ratios are 4 and 3.375, so the zoom is
            // 4. The ortho size is then 1080 / 2 / (4 * 100) = 1.35.
            var f1 = Screen.width / targetViewportSizeInPixels.x;
            var f2 = Screen.height / targetViewportSizeInPixels.y;
            var f3 = f1 > f2 ? f1 : f2;
            var f4 = Mathf.FloorToInt(f3);
            if (f4 < 1) f4 = 1;


            float cameraOrthoSize = (float)Screen.height / 2.0f / ((float)f4 * pixelsPerUnit);

            cam.orthographicSize = cameraOrthoSize;
            pixelLockedPPU = (float)f4 * (float)pixelsPerUnit;

            winSize = new Vector2(Screen.width, Screen.height);
        }

        public Vector3 ConvertToPerfect(Vector3 pos, float newZ) {
            var pos2 = new Vector2(pos.x, pos.y);

            // Scales to pixels, rounds, and scales back. With 400 pixels per unit, x = 1.2537
            // becomes 501 / 400 = 1.2525.
            float newX = (Mathf.Round((pixelLockedPPU) * (pos2.x)));
            float newY = (Mathf.Round((pixelLockedPPU) * (pos2.y)));


            return new Vector3(newX / (pixelLockedPPU), newY / (pixelLockedPPU), newZ);
        }

        public Vector3 ConvertToPerfect(Vector3 pos) {
            var pos2 = new Vector2(pos.x, pos.y);

            float newX = (Mathf.Round((pixelLockedPPU) * (pos2.x)));
            float newY = (Mathf.Round((pixelLockedPPU) * (pos2.y)));


            return new Vector3(newX / (pixelLockedPPU), newY / (pixelLockedPPU), pos.z);
        }

        // Update is called once per frame
        void Update() {
            if((int)winSize.x != Screen.width || (int)winSize.y != Screen.height) {
                ResizeCamToTargetSize();
            }
        }
        #endregion
    }
}
