/*
 * Forwards begin-drag, drag and end-drag callbacks from Unity's EventSystem to C# events carrying
 * this GameObject and the pointer data. OnDrag is raised while the pointer moves during a drag,
 * between OnBeginDrag and OnEndDrag. Each event is raised only if it has subscribers, and
 * OnDestroy clears all three.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.game.component.input {
    internal class MouseDragEvents : MonoBehaviour, IBeginDragHandler,
            IDragHandler, IEndDragHandler {
        public event Action<GameObject, PointerEventData> onBeginDrag;
        public event Action<GameObject, PointerEventData> onDrag;
        public event Action<GameObject, PointerEventData> onEndDrag;

        #region IBeginDragHandler

        public void OnBeginDrag(PointerEventData eventData) {
            if (onBeginDrag != null) {
                onBeginDrag(gameObject, eventData);
            }
        }

        #endregion

        #region IDragHandler

        public void OnDrag(PointerEventData eventData) {
            if (onDrag != null) {
                onDrag(gameObject, eventData);
            }
        }

        #endregion

        #region IEndDragHandler

        public void OnEndDrag(PointerEventData eventData) {
            if (onEndDrag != null) {
                onEndDrag(gameObject, eventData);
            }
        }

        #endregion
		
        private void OnDestroy() {
            onBeginDrag = null;
            onDrag = null;
            onEndDrag = null;
        }
    }
}
