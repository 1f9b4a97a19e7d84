/*
 * Forwards Unity EventSystem click, press and release callbacks on this object to C# events,
 * passing this GameObject with the pointer data so one handler can serve many objects. Each event
 * is raised only if it has subscribers, and OnDestroy clears all three so handlers hold no
 * references past the object's life.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.game.component.input {
    public class MouseClickEvents : MonoBehaviour, IPointerClickHandler,
				IPointerDownHandler, IPointerUpHandler {
        public event Action<GameObject, PointerEventData> onPointerClick;
        public event Action<GameObject, PointerEventData> onPointDown;
        public event Action<GameObject, PointerEventData> onPointUp;

        #region IPointerClickHandler
        public void OnPointerClick(PointerEventData eventData) {
            if (onPointerClick != null) {
                onPointerClick(gameObject, eventData);
            }
        }
        #endregion

        private void OnDestroy() {
            onPointerClick = null;
            onPointDown = null;
            onPointUp = null;
        }

		#region IPointerDownHandler

		public void OnPointerDown(PointerEventData eventData) {
			if (onPointDown != null) {
                onPointDown(gameObject, eventData);
            }
		}

		#endregion

		#region IPointerUpHandler

		public void OnPointerUp(PointerEventData eventData) {
			if (onPointUp != null) {
                onPointUp(gameObject, eventData);
            }
		}

		#endregion
	}
}
