// Stand-in for the Unity engine (UnityEngine.EventSystems): the event system, its event data and the handler
// interfaces. Pointer events come only from callers (no pointer is raycast); selection is kept for real and sends
// OnSelect / OnDeselect to the handlers on the selected objects.
using System.Collections.Generic;

namespace UnityEngine.EventSystems {
	public abstract class UIBehaviour : MonoBehaviour {
		protected virtual void Awake() {
		}

		protected virtual void OnEnable() {
		}

		protected virtual void Start() {
		}

		protected virtual void OnDisable() {
		}

		protected virtual void OnDestroy() {
		}

		public virtual bool IsActive() => isActiveAndEnabled;
	}

	public class EventSystem : UIBehaviour {
		private static readonly List<EventSystem> systems = new List<EventSystem>();
		private GameObject selected;
		private bool selecting;

		// The last enabled event system.
		public static EventSystem current => systems.Count > 0 ? systems[systems.Count - 1] : null;

		protected override void OnEnable() {
			base.OnEnable();
			systems.Remove(this);
			systems.Add(this);
		}

		protected override void OnDisable() {
			systems.Remove(this);
			base.OnDisable();
		}

		public void SetSelectedGameObject(GameObject selected) {
			BaseEventData pointer = new BaseEventData(this);
			if (selecting) {
				Debug.LogError("Attempting to select " + selected + "while already selecting an object.");
				return;
			}
			selecting = true;
			try {
				if (selected == this.selected) return;
				GameObject previous = this.selected;
				if (previous != null) {
					// Every handler on the object is called, even a disabled one or one on an
					// inactive object; Unity's ExecuteEvents skips components that are not active
					// and enabled.
					foreach (IDeselectHandler h in previous.GetComponents<IDeselectHandler>()) h.OnDeselect(pointer);
				}
				this.selected = selected;
				if (selected != null) {
					foreach (ISelectHandler h in selected.GetComponents<ISelectHandler>()) h.OnSelect(pointer);
				}
			} finally {
				selecting = false;
			}
		}
	}

	public class BaseEventData {
		/// <summary>
		/// The event system argument is dropped in this stub; Unity's event data keeps it.
		/// </summary>
		public BaseEventData(EventSystem eventSystem) {
		}
	}

	public class PointerEventData : BaseEventData {
		public enum InputButton {
			Left = 0,
			Right = 1,
			Middle = 2
		}

		public PointerEventData(EventSystem eventSystem) : base(eventSystem) {
		}

		public Vector2 position { get; set; }
		public InputButton button { get; set; }
	}

	public interface IEventSystemHandler {
	}

	public interface IPointerEnterHandler : IEventSystemHandler {
		void OnPointerEnter(PointerEventData eventData);
	}

	public interface IPointerExitHandler : IEventSystemHandler {
		void OnPointerExit(PointerEventData eventData);
	}

	public interface IPointerDownHandler : IEventSystemHandler {
		void OnPointerDown(PointerEventData eventData);
	}

	public interface IPointerUpHandler : IEventSystemHandler {
		void OnPointerUp(PointerEventData eventData);
	}

	public interface IPointerClickHandler : IEventSystemHandler {
		void OnPointerClick(PointerEventData eventData);
	}

	public interface IBeginDragHandler : IEventSystemHandler {
		void OnBeginDrag(PointerEventData eventData);
	}

	public interface IDragHandler : IEventSystemHandler {
		void OnDrag(PointerEventData eventData);
	}

	public interface IEndDragHandler : IEventSystemHandler {
		void OnEndDrag(PointerEventData eventData);
	}

	public interface ISelectHandler : IEventSystemHandler {
		void OnSelect(BaseEventData eventData);
	}

	public interface IDeselectHandler : IEventSystemHandler {
		void OnDeselect(BaseEventData eventData);
	}
}
