using System;
using UnityEngine;

namespace TalteRel.unityEngine.transit {
	/// <summary>
	/// Hands its GameObject's 2D collision and trigger messages to the callbacks set here, with the
	/// GameObject as first argument.
	/// </summary>
	public class CollisionTransit : MonoBehaviour {
		public Action<GameObject, Collision2D> onCollisionEnter2D;
		public Action<GameObject, Collider2D> onTriggerEnter2D;
		public Action<GameObject, Collider2D> onTriggerExit2D;

		public void ClearEvents() {
			onCollisionEnter2D = null;
			onTriggerEnter2D = null;
			onTriggerExit2D = null;
		}

		private void OnCollisionEnter2D(Collision2D collision) {
			if (onCollisionEnter2D != null) onCollisionEnter2D(gameObject, collision);
		}

		private void OnTriggerEnter2D(Collider2D collider) {
			if (onTriggerEnter2D != null) onTriggerEnter2D(gameObject, collider);
		}

		private void OnTriggerExit2D(Collider2D collider) {
			if (onTriggerExit2D != null) onTriggerExit2D(gameObject, collider);
		}
	}
}
