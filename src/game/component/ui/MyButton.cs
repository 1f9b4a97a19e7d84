using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.game.component.ui {
    /// <summary>
    /// Menu button whose caption is the Text in its children (found even while hidden), whose
    /// selection is announced as the current control, and whose gamepad focus can be cleared.
    /// </summary>
    public class MyButton : Button {
        public void SetText(string text, bool upperCase = false) {
            GetComponentInChildren<Text>(true).text = upperCase ? text.ToUpper() : text;
        }

        public override void OnSelect(BaseEventData eventData) {
            base.OnSelect(eventData);
            GEvent.Call(GEventCaterories.CURRENT_CONTROL, gameObject);
        }

        public void DeSelect() {
            OnDeselect(null);
        }
    }
}
