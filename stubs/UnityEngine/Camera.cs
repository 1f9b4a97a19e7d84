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

		public bool orthographic { get; set; } = true;

		public float orthographicSize { get; set; } = 5f;

		public float fieldOfView { get; set; } = 60f;

		public Color backgroundColor { get; set; } = Color.black;

		public int cullingMask { get; set; } = -1;

		public float depth { get; set; }

		public int pixelWidth => Screen.width;

		public int pixelHeight => Screen.height;

		public float aspect => (float)Screen.width / Screen.height;

		public Vector3 WorldToScreenPoint(Vector3 position) {
			Vector3 local = transform.InverseTransformPoint(position);
			float halfHeight = orthographicSize;
			float halfWidth = orthographicSize * aspect;
			return new Vector3((local.x / halfWidth * 0.5f + 0.5f) * pixelWidth, (local.y / halfHeight * 0.5f + 0.5f) * pixelHeight, local.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position) {
			float halfHeight = orthographicSize;
			float halfWidth = orthographicSize * aspect;
			Vector3 local = new Vector3((position.x / pixelWidth - 0.5f) * 2f * halfWidth, (position.y / pixelHeight - 0.5f) * 2f * halfHeight, position.z);
			return transform.TransformPoint(local);
		}
	}

	public sealed class Canvas : Behaviour {
		public RenderMode renderMode { get; set; } = RenderMode.ScreenSpaceOverlay;

		public float scaleFactor { get; set; } = 1f;

		public int sortingOrder { get; set; }

		public Camera worldCamera { get; set; }

		public static void ForceUpdateCanvases() {
		}
	}

	public enum RenderMode {
		ScreenSpaceOverlay = 0,
		ScreenSpaceCamera = 1,
		WorldSpace = 2
	}

	public sealed class RectTransformUtility {
		public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) {
			if (cam == null) return new Vector2(worldPoint.x, worldPoint.y);
			return cam.WorldToScreenPoint(worldPoint);
		}

		public static Rect PixelAdjustRect(RectTransform rectTransform, Canvas canvas) => rectTransform.rect;
	}
}
