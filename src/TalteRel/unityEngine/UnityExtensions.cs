using UnityEngine;

namespace TalteRel.unityEngine {
	/// <summary>
	/// Shorthands on engine objects.
	/// </summary>
	public static class UnityExtensions {
		public static RectTransform RectTransform(this GameObject go) {
			return go.GetComponent<RectTransform>();
		}
	}
}
