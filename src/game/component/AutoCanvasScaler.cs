/*
 * Keeps a CanvasScaler's scale factor equal to screen height divided by 1080, setting it on wake
 * and again whenever Update sees the height change.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.game.component {
    class AutoCanvasScaler : MonoBehaviour {
        #region Private Fields

        private CanvasScaler scaler;
        private int lastHeight;

        #endregion
        #region Methods

        void Awake() {
            scaler = gameObject.GetComponent<CanvasScaler>();
            lastHeight = (int)Screen.height;
            // A 720-pixel-high screen gives 720 / 1080 = 0.667.
            scaler.scaleFactor = Screen.height * 1f / 1080;
        }

        void Update() {
            if (lastHeight != Screen.height) {
                lastHeight = Screen.height;
                scaler.scaleFactor = Screen.height * 1f / 1080;
            }
        }
        #endregion
    }
}
