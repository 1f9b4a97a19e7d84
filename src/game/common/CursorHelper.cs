using Assets.game.character;
using Assets.game.manager.inputManager;
using UnityEngine;

namespace Assets.game.common {
    /// <summary>
    /// The point the player aims at in world space: the mouse, or with a gamepad a point ahead of
    /// the character along the stick.
    /// </summary>
    public static class CursorHelper {
        private const float JOYSTICK_DISTANCE = 1f;

        private static CharacterView characterView;

        public static void Init(CharacterView view) {
            characterView = view;
        }

        public static void Clear() {
            characterView = null;
        }

        public static Vector2 crosshairPoint {
            get {
                if (InputManager.useJoystick && characterView != null) {
                    return characterView.GetPosition() + InputManager.lastLookVector.normalized * JOYSTICK_DISTANCE;
                }
                return Camera.main.ScreenToWorldPoint(Input.mousePosition);
            }
        }
    }
}
