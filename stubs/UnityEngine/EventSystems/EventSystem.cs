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

		public static EventSystem current {
			get {
				for (int i = systems.Count - 1; i >= 0; i--) {
					if (systems[i] != null) return systems[i];
				}
				return null;
			}
			set {
				if (value == null) return;
				systems.Remove(value);
				systems.Add(value);
			}
		}

		public GameObject currentSelectedGameObject => selected;

		public GameObject firstSelectedGameObject { get; set; }

		public bool sendNavigationEvents { get; set; } = true;

		public int pixelDragThreshold { get; set; } = 10;

		public bool alreadySelecting => selecting;

		protected override void OnEnable() {
			base.OnEnable();
			systems.Remove(this);
			systems.Add(this);
		}

		protected override void OnDisable() {
			systems.Remove(this);
			base.OnDisable();
		}

		public bool IsPointerOverGameObject() => false;

		public bool IsPointerOverGameObject(int pointerId) => false;

		public void SetSelectedGameObject(GameObject selected) => SetSelectedGameObject(selected, new BaseEventData(this));

		public void SetSelectedGameObject(GameObject selected, BaseEventData pointer) {
			if (selecting) {
				Debug.LogError("Attempting to select " + selected + "while already selecting an object.");
				return;
			}
			selecting = true;
			try {
				if (selected == this.selected) return;
				GameObject previous = this.selected;
				if (previous != null) {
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

	public abstract class AbstractEventData {
		protected bool m_Used;

		public virtual bool used => m_Used;

		public virtual void Use() => m_Used = true;

		public virtual void Reset() => m_Used = false;
	}

	public class BaseEventData : AbstractEventData {
		private readonly EventSystem m_EventSystem;

		public BaseEventData(EventSystem eventSystem) {
			m_EventSystem = eventSystem;
		}

		public GameObject selectedObject {
			get { return m_EventSystem != null ? m_EventSystem.currentSelectedGameObject : null; }
			set { if (m_EventSystem != null) m_EventSystem.SetSelectedGameObject(value, this); }
		}
	}

	public class PointerEventData : BaseEventData {
		public enum InputButton {
			Left = 0,
			Right = 1,
			Middle = 2
		}

		public enum FramePressState {
			Pressed = 0,
			Released = 1,
			PressedAndReleased = 2,
			NotChanged = 3
		}

		public PointerEventData(EventSystem eventSystem) : base(eventSystem) {
		}

		public Vector2 position { get; set; }
		public Vector2 delta { get; set; }
		public Vector2 pressPosition { get; set; }
		public Vector2 scrollDelta { get; set; }
		public InputButton button { get; set; }
		public int pointerId { get; set; }
		public int clickCount { get; set; }
		public float clickTime { get; set; }
		public bool dragging { get; set; }
		public bool eligibleForClick { get; set; }
		public GameObject pointerEnter { get; set; }
		public GameObject pointerPress { get; set; }
		public GameObject pointerDrag { get; set; }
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

	public interface ISubmitHandler : IEventSystemHandler {
		void OnSubmit(BaseEventData eventData);
	}
}
