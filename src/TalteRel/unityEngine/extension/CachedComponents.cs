/*
 * Looks up a GameObject's transform and Rigidbody2D once, when constructed, so holders can read
 * the fields instead of repeating the lookup.
 */
using UnityEngine;

namespace TalteRel.unityEngine.extension {
	/// <summary>
	/// A GameObject's transform and Rigidbody2D, looked up once.
	/// </summary>
	public class CachedComponents {
		public readonly Transform transform;
		public readonly Rigidbody2D rigidbody2D;

		public CachedComponents(GameObject go) {
			transform = go.transform;
			// Null when the GameObject has no Rigidbody2D.
			rigidbody2D = go.GetComponent<Rigidbody2D>();
		}
	}

	public static class CachedComponentsExtension {
		/// <summary>
		/// Each call builds a new instance and repeats both lookups.
		/// </summary>
		public static CachedComponents GetCachedComponents(this GameObject go) {
			return new CachedComponents(go);
		}
	}
}
