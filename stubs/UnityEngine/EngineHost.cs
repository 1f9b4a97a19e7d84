// Stand-in for Unity's player loop: the host's entry (the one member the game code does not call). The host
// registers what each scene holds, loads a scene and runs frames; tests reset the engine between runs and set input.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public static class EngineHost {
		// Length of one frame on the stand-in's clock, in seconds.
		public static float frameStep => Time.step;

		// Exceptions thrown by scripts and logged (as Unity logs them and goes on) since the last Reset.
		public static IReadOnlyList<Exception> exceptions => Engine.exceptions;

		public static void RegisterScene(string name, Action build) => Engine.scenes[name] = build;

		// Gives the prefab at a Resources path what the project's asset holds (components, children).
		public static void RegisterPrefab(string path, Action<GameObject> build) => Resources.prefabs[path] = build;

		// Runs count frames (fewer when Application.Quit is called).
		public static void RunFrames(int count) => RunUntilQuit(count);

		// Runs frames until Application.Quit was called (true) or maxFrames have run (false).
		public static bool RunUntilQuit(int maxFrames = int.MaxValue) {
			for (int i = 0; i < maxFrames && !Engine.quitRequested; i++) Engine.RunFrame();
			Engine.SendQuitIfRequested();
			return Engine.quitRequested;
		}

		public static void Reset() => Engine.Reset();

		public static void SetDataPath(string path) => Application.dataPathOverride = path;

		public static void SetPersistentDataPath(string path) {
			Application.persistentPathOverride = path;
			PlayerPrefs.Forget();
		}

		public static void SetKey(KeyCode key, bool down) => Input.SetKey(key, down);

		public static void SetAxis(string name, float value) => Input.axes[name] = value;

		public static void SetMouseButton(int button, bool down) => Input.SetKey(KeyCode.Mouse0 + button, down);

		public static void SetMousePosition(Vector3 position) => Input.mousePosition = position;

		public static void SetInputString(string text) => Input.SetInputString(text);
	}
}
