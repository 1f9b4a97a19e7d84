/*
 * Raises onDestroy with this GameObject when the object is destroyed, then clears the event so
 * each subscription runs at most once; subclasses can call CallDestroy earlier.
 */
using System;
using UnityEngine;

namespace Assets.game.component.destroy {
	public abstract class DestroyScriptBase : MonoBehaviour {
		public bool pooled = false;
		
		public event Action<GameObject> onDestroy;
		
		protected virtual void CallDestroy() {
			if (onDestroy != null) {
				onDestroy(gameObject);
			}
			onDestroy = null;
		}
		
		private void OnDestroy() {	
			CallDestroy();
		}
	}
}
