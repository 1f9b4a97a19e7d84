/*
 * Extension methods that convert between Vector2 and Vector3 in the x-y plane. ToV3 sets z to the
 * given value, 0 by default, and ToV2 drops z.
 */
using UnityEngine;

namespace TalteRel.unityEngine.utils {
	public static class VectorUtil {
		public static Vector3 ToV3(this Vector3 origin, float newZ = 0) {
			return new Vector3(origin.x, origin.y, newZ);
		}

		public static Vector3 ToV3(this Vector2 origin, float newZ = 0) {
			return new Vector3(origin.x, origin.y, newZ);
		}

		public static Vector2 ToV2(this Vector3 origin) {
			return new Vector2(origin.x, origin.y);
		}
	}
}
