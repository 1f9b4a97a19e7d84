using UnityEngine;
using UnityEngine.UI;

namespace Assets.game.component.ui {
    /// <summary>
    /// Settings toggle with a link to its caption object, whose raycasts the screens switch off in
    /// gamepad mode.
    /// </summary>
    public class MyToggle : Toggle {
        public GameObject targetText;
    }
}
