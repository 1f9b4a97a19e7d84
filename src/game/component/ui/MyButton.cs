using UnityEngine;
using UnityEngine.UI;

namespace Assets.game.component.ui {
    /// <summary>
    /// Menu button whose caption is the Text in its children, and whose gamepad focus can be
    /// cleared.
    /// </summary>
    public class MyButton : Button {
        public void SetText(string text, bool upperCase = false) {
            GetComponentInChildren<Text>().text = upperCase ? text.ToUpper() : text;
        }

        public void DeSelect() {
            OnDeselect(null);
        }
    }
}
