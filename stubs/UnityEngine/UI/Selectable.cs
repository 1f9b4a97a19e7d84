// Stand-in for the Unity engine (UnityEngine.UI): selectable controls (Button, Toggle, Slider, Scrollbar,
// InputField). They hold their values and raise their events when a value changes or a click is passed to them.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
	public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler {
		private bool m_Interactable = true;

		public Graphic targetGraphic { get; set; }

		public Image image {
			get { return targetGraphic as Image; }
			set { targetGraphic = value; }
		}

		public bool interactable {
			get { return m_Interactable; }
			set { m_Interactable = value; }
		}

		public virtual bool IsInteractable() => m_Interactable;

		protected override void Awake() {
			if (targetGraphic == null) targetGraphic = GetComponent<Graphic>();
		}

		public virtual void Select() {
			EventSystem system = EventSystem.current;
			if (system == null || system.alreadySelecting) return;
			system.SetSelectedGameObject(gameObject);
		}

		public virtual void OnSelect(BaseEventData eventData) {
		}

		public virtual void OnDeselect(BaseEventData eventData) {
		}

		public virtual void OnPointerDown(PointerEventData eventData) {
			if (eventData.button != PointerEventData.InputButton.Left) return;
			if (IsInteractable() && EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject, eventData);
		}

		public virtual void OnPointerUp(PointerEventData eventData) {
		}

		public virtual void OnPointerEnter(PointerEventData eventData) {
		}

		public virtual void OnPointerExit(PointerEventData eventData) {
		}
	}

	public class Button : Selectable, IPointerClickHandler, ISubmitHandler {
		[Serializable]
		public class ButtonClickedEvent : UnityEvent {
		}

		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

		public virtual void OnPointerClick(PointerEventData eventData) {
			if (eventData.button != PointerEventData.InputButton.Left) return;
			Press();
		}

		public virtual void OnSubmit(BaseEventData eventData) => Press();

		private void Press() {
			if (!IsActive() || !IsInteractable()) return;
			onClick.Invoke();
		}
	}

	public class Toggle : Selectable, IPointerClickHandler, ISubmitHandler {
		[Serializable]
		public class ToggleEvent : UnityEvent<bool> {
		}

		private bool m_IsOn;

		public Graphic graphic { get; set; }

		public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

		public bool isOn {
			get { return m_IsOn; }
			set { Set(value, true); }
		}

		public void SetIsOnWithoutNotify(bool value) => Set(value, false);

		private void Set(bool value, bool sendCallback) {
			if (m_IsOn == value) return;
			m_IsOn = value;
			if (sendCallback) onValueChanged.Invoke(m_IsOn);
		}

		public virtual void OnPointerClick(PointerEventData eventData) {
			if (eventData.button != PointerEventData.InputButton.Left) return;
			InternalToggle();
		}

		public virtual void OnSubmit(BaseEventData eventData) => InternalToggle();

		private void InternalToggle() {
			if (!IsActive() || !IsInteractable()) return;
			isOn = !isOn;
		}
	}

	public class Slider : Selectable {
		[Serializable]
		public class SliderEvent : UnityEvent<float> {
		}

		private float m_Value;
		private float m_MinValue;
		private float m_MaxValue = 1f;

		public SliderEvent onValueChanged { get; set; } = new SliderEvent();

		public bool wholeNumbers { get; set; }

		public float minValue {
			get { return m_MinValue; }
			set {
				m_MinValue = value;
				Set(m_Value, true);
			}
		}

		public float maxValue {
			get { return m_MaxValue; }
			set {
				m_MaxValue = value;
				Set(m_Value, true);
			}
		}

		public virtual float value {
			get { return wholeNumbers ? Mathf.Round(m_Value) : m_Value; }
			set { Set(value, true); }
		}

		public float normalizedValue {
			get { return Mathf.Approximately(m_MinValue, m_MaxValue) ? 0f : Mathf.InverseLerp(m_MinValue, m_MaxValue, value); }
			set { this.value = Mathf.Lerp(m_MinValue, m_MaxValue, value); }
		}

		public virtual void SetValueWithoutNotify(float input) => Set(input, false);

		protected virtual void Set(float input, bool sendCallback) {
			float newValue = Mathf.Clamp(input, Math.Min(m_MinValue, m_MaxValue), Math.Max(m_MinValue, m_MaxValue));
			if (wholeNumbers) newValue = Mathf.Round(newValue);
			if (m_Value == newValue) return;
			m_Value = newValue;
			if (sendCallback) onValueChanged.Invoke(newValue);
		}
	}

	public class Scrollbar : Selectable {
		[Serializable]
		public class ScrollEvent : UnityEvent<float> {
		}

		private float m_Value;

		public ScrollEvent onValueChanged { get; set; } = new ScrollEvent();

		public float size { get; set; } = 0.2f;

		public int numberOfSteps { get; set; }

		public float value {
			get {
				float v = m_Value;
				if (numberOfSteps > 1) v = Mathf.Round(v * (numberOfSteps - 1)) / (numberOfSteps - 1);
				return v;
			}
			set { Set(value, true); }
		}

		public virtual void SetValueWithoutNotify(float input) => Set(input, false);

		protected virtual void Set(float input, bool sendCallback) {
			float currentValue = m_Value;
			m_Value = Mathf.Clamp01(input);
			if (currentValue == value) return;
			if (sendCallback) onValueChanged.Invoke(value);
		}
	}

	public class InputField : Selectable {
		[Serializable]
		public class SubmitEvent : UnityEvent<string> {
		}

		[Serializable]
		public class OnChangeEvent : UnityEvent<string> {
		}

		private string m_Text = "";
		private bool focused;

		public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();

		public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();

		public int characterLimit { get; set; }

		public Text textComponent { get; set; }

		public Graphic placeholder { get; set; }

		public bool isFocused => focused;

		public string text {
			get { return m_Text; }
			set { SetText(value, true); }
		}

		public void SetTextWithoutNotify(string input) => SetText(input, false);

		private void SetText(string value, bool sendCallback) {
			string v = value ?? "";
			if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
			if (m_Text == v) return;
			m_Text = v;
			if (textComponent != null) textComponent.text = v;
			if (sendCallback) onValueChanged.Invoke(v);
		}

		public void ActivateInputField() {
			if (!IsActive() || !IsInteractable()) return;
			focused = true;
		}

		public void DeactivateInputField() {
			if (!focused) return;
			focused = false;
			onEndEdit.Invoke(m_Text);
		}

		protected override void OnDisable() {
			DeactivateInputField();
			base.OnDisable();
		}
	}
}
