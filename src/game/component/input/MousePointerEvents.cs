/*
 * Raises enter and exit events for this object from Unity's EventSystem, and adds a move event
 * that it polls itself. Entering records the mouse position and sets a flag. While the flag is set
 * and a move handler exists, Update compares the mouse position with the last one each frame.
 * Exiting clears the flag, and OnDestroy drops all handlers.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.game.component.input {
    public class MousePointerEvents : MonoBehaviour, IPointerExitHandler,
                IPointerEnterHandler {
        public event Action<GameObject, PointerEventData> onPointerEnter;
        public event Action<GameObject, PointerEventData> onPointerExit;
        public event Action<GameObject, Vector2> onPointerMove;
        private bool enter;
        private Vector2 lastPos;

        #region IPointerExitHandler
        public void OnPointerExit(PointerEventData eventData) {
            if (onPointerExit != null) {
                onPointerExit(gameObject, eventData);
            }
            enter = false;
        }
        #endregion

        #region IPointerEnterHandler
        public void OnPointerEnter(PointerEventData eventData) {
            if (onPointerEnter != null) {
                onPointerEnter(gameObject, eventData);
            }
            enter = true;
            lastPos = Input.mousePosition;
        }
        #endregion

        #region MonoBehaviour
        private void Update() {
            if (!enter || onPointerMove == null) {
                return;
            }
            Vector3 currPos = Input.mousePosition;
            // Any change, however small, counts as a move; the Vector3 mouse position is compared
            // and passed on as a Vector2, so only x and y matter.
            if (Vector2.Distance(lastPos, currPos) > 0) {
                onPointerMove(gameObject, currPos);
            }
            lastPos = currPos;
        }
        #endregion

        private void OnDestroy() {
            onPointerMove = null;
            onPointerEnter = null;
            onPointerExit = null;
        }
    }
}
