// Stand-in for the Unity engine (UnityEngine): Camera (an orthographic 2D view over the screen), Canvas and
// RectTransformUtility. They hold values and convert points; nothing is drawn.
namespace UnityEngine {
	public sealed class Camera : Behaviour {
		public static Camera main {
			get {
				foreach (GameObject go in Engine.AllActive()) {
					if (go.tag != "MainCamera") continue;
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}

		/// <summary>
		/// This defaults to true, and the point conversions below always use orthographic math
		/// whatever it holds, unlike Unity, whose new camera starts in perspective.
		/// </summary>
		public bool orthographic { get; set; } = true;

		public float orthographicSize { get; set; } = 5f;

		public Vector3 WorldToScreenPoint(Vector3 position) {
			Vector3 local = transform.InverseTransformPoint(position);
			float halfHeight = orthographicSize;
			float halfWidth = orthographicSize * Screen.width / Screen.height;
			return new Vector3((local.x / halfWidth * 0.5f + 0.5f) * Screen.width, (local.y / halfHeight * 0.5f + 0.5f) * Screen.height, local.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position) {
			float halfHeight = orthographicSize;
			float halfWidth = orthographicSize * Screen.width / Screen.height;
			Vector3 local = new Vector3((position.x / Screen.width - 0.5f) * 2f * halfWidth, (position.y / Screen.height - 0.5f) * 2f * halfHeight, position.z);
			return transform.TransformPoint(local);
		}
	}

	public sealed class Canvas : Behaviour {
		public static void ForceUpdateCanvases() {
		}
	}

	public sealed class RectTransformUtility {
		public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) {
			if (cam == null) return new Vector2(worldPoint.x, worldPoint.y);
			return cam.WorldToScreenPoint(worldPoint);
		}

		public static Rect PixelAdjustRect(RectTransform rectTransform, Canvas canvas) => rectTransform.rect;
	}
}
