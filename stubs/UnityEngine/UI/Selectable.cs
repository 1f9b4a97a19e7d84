// Stand-in for the Unity engine (UnityEngine.UI): selectable controls (Button, Toggle, Scrollbar,
// InputField). They hold their values and raise their events when a value changes.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
	public class Selectable : UIBehaviour, ISelectHandler, IDeselectHandler {
		public Graphic targetGraphic { get; set; }

		public Image image {
			get { return targetGraphic as Image; }
			set { targetGraphic = value; }
		}

		/// <summary>
		/// Setting false does not clear the selection here; Unity's setter deselects the object if
		/// the event system has it selected.
		/// </summary>
		public bool interactable { get; set; } = true;

		// As when the control is added in the editor: the graphic on the same object is its target.
		protected override void Awake() {
			if (targetGraphic == null) targetGraphic = GetComponent<Graphic>();
		}

		public virtual void Select() {
			if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject);
		}

		public virtual void OnSelect(BaseEventData eventData) {
		}

		public virtual void OnDeselect(BaseEventData eventData) {
		}
	}

	public class Button : Selectable {
		[Serializable]
		public class ButtonClickedEvent : UnityEvent {
		}

		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
	}

	public class Toggle : Selectable {
		[Serializable]
		public class ToggleEvent : UnityEvent<bool> {
		}

		private bool m_IsOn;

		public Graphic graphic { get; set; }

		public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

		public bool isOn {
			get { return m_IsOn; }
			set {
				if (m_IsOn == value) return;
				m_IsOn = value;
				onValueChanged.Invoke(m_IsOn);
			}
		}
	}

	public class Scrollbar : Selectable {
		[Serializable]
		public class ScrollEvent : UnityEvent<float> {
		}

		private float m_Value;

		public ScrollEvent onValueChanged { get; set; } = new ScrollEvent();

		public float value {
			get { return m_Value; }
			set {
				float newValue = Mathf.Clamp01(value);
				if (m_Value == newValue) return;
				m_Value = newValue;
				onValueChanged.Invoke(newValue);
			}
		}
	}

	public class InputField : Selectable {
		[Serializable]
		public class OnChangeEvent : UnityEvent<string> {
		}

		private string m_Text = "";

		public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();

		public bool isFocused { get; private set; }

		public string text {
			get { return m_Text; }
			set {
				string v = value ?? "";
				if (m_Text == v) return;
				m_Text = v;
				onValueChanged.Invoke(v);
			}
		}

		public void ActivateInputField() {
			// Focus is set at once; Unity only takes focus on the next LateUpdate, so its
			// isFocused stays false until then.
			if (IsActive() && interactable) isFocused = true;
		}

		protected override void OnDisable() {
			isFocused = false;
			base.OnDisable();
		}
	}
}
