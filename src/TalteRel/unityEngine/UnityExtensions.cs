using UnityEngine;

namespace TalteRel.unityEngine {
	/// <summary>
	/// Shorthands on engine objects.
	/// </summary>
	public static class UnityExtensions {
		public static RectTransform RectTransform(this GameObject go) {
			return go.GetComponent<RectTransform>();
		}

		public static T GetRandom<T>(this T[] array) {
			return array[Random.Range(0, array.Length)];
		}
	}
}
