/*
 * Lets a GameObject carry a reference to a T, which is cleared when the object is destroyed.
 */
using UnityEngine;

namespace Assets.game.component.pointer {
    public abstract class PointerBase<T> : MonoBehaviour where T : class {
        public T pointer;
		
        private void OnDestroy() {
            pointer = null;
        }
    }
}
