// Stand-in for the Unity engine (UnityEngine): Input. Nothing is pressed unless the host or a test sets it through
// EngineHost; a key is "down" or "up" only on the frame its state changed.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public static class Input {
		private static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
		private static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		private static HashSet<KeyCode> previousKeys = new HashSet<KeyCode>();
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		private static string pendingInputString = "";
		private static string currentInputString = "";

		public static Vector3 mousePosition { get; internal set; }

		public static string inputString => currentInputString;

		public static bool anyKey => keys.Count > 0;

		public static bool anyKeyDown {
			get {
				foreach (KeyCode k in keys) {
					if (!previousKeys.Contains(k)) return true;
				}
				return false;
			}
		}

		public static bool GetKey(KeyCode key) => keys.Contains(key);

		public static bool GetKeyDown(KeyCode key) => keys.Contains(key) && !previousKeys.Contains(key);

		public static bool GetKeyUp(KeyCode key) => !keys.Contains(key) && previousKeys.Contains(key);

		public static bool GetKey(string name) => GetKey(KeyFromName(name));

		public static bool GetKeyDown(string name) => GetKeyDown(KeyFromName(name));

		public static bool GetKeyUp(string name) => GetKeyUp(KeyFromName(name));

		public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);

		/// <summary>
		/// An axis the host never set reads 0 here, unlike Unity, which throws for an axis that is
		/// not set up; values are returned as set, with none of Unity's smoothing or gravity.
		/// </summary>
		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;

		// Unity's names of keys as used by GetKey(string): "a", "1", "space", "left ctrl", "mouse 0", "joystick button 3", ...
		private static KeyCode KeyFromName(string name) {
			string n = name.Trim().ToLowerInvariant();
			if (n.Length == 1) {
				char c = n[0];
				if (c >= 'a' && c <= 'z') return KeyCode.A + (c - 'a');
				if (c >= '0' && c <= '9') return KeyCode.Alpha0 + (c - '0');
			}
			if (n.StartsWith("mouse ") && int.TryParse(n.Substring(6), out int m)) return KeyCode.Mouse0 + m;
			if (n.StartsWith("joystick button ") && int.TryParse(n.Substring(16), out int jb)) return KeyCode.JoystickButton0 + jb;
			if (n.StartsWith("joystick ")) {
				string[] parts = n.Split(' ');
				if (parts.Length == 4 && parts[2] == "button" && int.TryParse(parts[1], out int j) && int.TryParse(parts[3], out int b)) {
					return KeyCode.JoystickButton0 + 20 * j + b;
				}
			}
			if (n.Length >= 2 && n.Length <= 3 && n[0] == 'f' && int.TryParse(n.Substring(1), out int f) && f >= 1 && f <= 15) return KeyCode.F1 + (f - 1);
			if (n.Length == 3 && n[0] == '[' && n[2] == ']' && n[1] >= '0' && n[1] <= '9') return KeyCode.Keypad0 + (n[1] - '0');
			switch (n) {
				case "space": return KeyCode.Space;
				case "escape": return KeyCode.Escape;
				case "return": return KeyCode.Return;
				case "enter": return KeyCode.KeypadEnter;
				case "tab": return KeyCode.Tab;
				case "backspace": return KeyCode.Backspace;
				case "delete": return KeyCode.Delete;
				case "insert": return KeyCode.Insert;
				case "home": return KeyCode.Home;
				case "end": return KeyCode.End;
				case "page up": return KeyCode.PageUp;
				case "page down": return KeyCode.PageDown;
				case "up": return KeyCode.UpArrow;
				case "down": return KeyCode.DownArrow;
				case "left": return KeyCode.LeftArrow;
				case "right": return KeyCode.RightArrow;
				case "left shift": return KeyCode.LeftShift;
				case "right shift": return KeyCode.RightShift;
				case "left ctrl": return KeyCode.LeftControl;
				case "right ctrl": return KeyCode.RightControl;
				case "left alt": return KeyCode.LeftAlt;
				case "right alt": return KeyCode.RightAlt;
				case "left cmd": return KeyCode.LeftCommand;
				case "right cmd": return KeyCode.RightCommand;
				case "caps lock": return KeyCode.CapsLock;
				case "pause": return KeyCode.Pause;
			}
			// Names outside the cases above throw here, including some that Unity accepts, such as
			// "numlock" or "[+]".
			throw new ArgumentException("Input Key named: " + name + " is unknown");
		}

		// ---- used by the frame loop and EngineHost ----

		internal static void SetKey(KeyCode key, bool down) {
			if (down) pendingKeys.Add(key);
			else pendingKeys.Remove(key);
		}

		internal static void SetInputString(string s) => pendingInputString = s ?? "";

		internal static void BeginFrame() {
			previousKeys = keys;
			keys = new HashSet<KeyCode>(pendingKeys);
			currentInputString = pendingInputString;
			pendingInputString = "";
		}

		internal static void Clear() {
			pendingKeys.Clear();
			keys.Clear();
			previousKeys.Clear();
			axes.Clear();
			pendingInputString = "";
			currentInputString = "";
			mousePosition = Vector3.zero;
		}
	}
}
