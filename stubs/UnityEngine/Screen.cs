// Stand-in for the Unity engine (UnityEngine): screen, display, cursor, quality and render settings. They hold the
// values they are given (the screen is 1920x1080 until SetResolution changes it); nothing is shown.
using System.Collections.Generic;

namespace UnityEngine {
	public struct Resolution {
		public int width { get; set; }
		public int height { get; set; }
	}

	public sealed class Screen {
		private static int screenWidth = 1920;
		private static int screenHeight = 1080;

		public static int width => screenWidth;

		public static int height => screenHeight;

		public static bool fullScreen { get; set; } = true;

		public static Resolution[] resolutions => new[] {
			new Resolution { width = 1280, height = 720 },
			new Resolution { width = 1366, height = 768 },
			new Resolution { width = 1600, height = 900 },
			new Resolution { width = 1920, height = 1080 }
		};

		public static void SetResolution(int width, int height, bool fullscreen) {
			screenWidth = width;
			screenHeight = height;
			fullScreen = fullscreen;
		}
	}

	public class Display {
		public static Display main { get; } = new Display();

		public int systemWidth => 1920;

		public int systemHeight => 1080;
	}

	public class Cursor {
		public static bool visible { get; set; } = true;

		public static CursorLockMode lockState { get; set; } = CursorLockMode.None;

		public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) {
		}
	}

	public enum CursorLockMode {
		None = 0,
		Locked = 1,
		Confined = 2
	}

	public enum CursorMode {
		Auto = 0,
		ForceSoftware = 1
	}

	public sealed class QualitySettings {
		public static string[] names => new[] { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };

		public static int vSyncCount { get; set; } = 1;

		public static void SetQualityLevel(int index, bool applyExpensiveChanges) {
		}
	}

	public sealed class RenderSettings {
		public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
	}

	public struct SortingLayer {
		private static readonly Dictionary<string, int> ids = new Dictionary<string, int> { { "Default", 0 } };

		// Sorting layers are project settings; each name gets its own id on first use.
		public static int NameToID(string name) {
			if (!ids.TryGetValue(name, out int id)) {
				id = ids.Count;
				ids[name] = id;
			}
			return id;
		}
	}
}
