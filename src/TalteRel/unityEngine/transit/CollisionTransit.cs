using System;
using UnityEngine;

namespace TalteRel.unityEngine.transit {
	/// <summary>
	/// Hands its GameObject's 2D collision and trigger messages to the callbacks set here, with the
	/// GameObject as first argument.
	/// </summary>
	public class CollisionTransit : MonoBehaviour {
		public Action<GameObject, Collision2D> onCollisionEnter2D;
		public Action<GameObject, Collision2D> onCollisionStay2D;
		public Action<GameObject, Collision2D> onCollisionExit2D;
		public Action<GameObject, Collider2D> onTriggerEnter2D;
		public Action<GameObject, Collider2D> onTriggerStay2D;
		public Action<GameObject, Collider2D> onTriggerExit2D;

		public void ClearEvents() {
			onCollisionEnter2D = null;
			onCollisionStay2D = null;
			onCollisionExit2D = null;
			onTriggerEnter2D = null;
			onTriggerStay2D = null;
			onTriggerExit2D = null;
		}

		private void OnCollisionEnter2D(Collision2D collision) {
			if (onCollisionEnter2D != null) onCollisionEnter2D(gameObject, collision);
		}

		private void OnCollisionStay2D(Collision2D collision) {
			if (onCollisionStay2D != null) onCollisionStay2D(gameObject, collision);
		}

		private void OnCollisionExit2D(Collision2D collision) {
			if (onCollisionExit2D != null) onCollisionExit2D(gameObject, collision);
		}

		private void OnTriggerEnter2D(Collider2D collider) {
			if (onTriggerEnter2D != null) onTriggerEnter2D(gameObject, collider);
		}

		private void OnTriggerStay2D(Collider2D collider) {
			if (onTriggerStay2D != null) onTriggerStay2D(gameObject, collider);
		}

		private void OnTriggerExit2D(Collider2D collider) {
			if (onTriggerExit2D != null) onTriggerExit2D(gameObject, collider);
		}
	}
}
