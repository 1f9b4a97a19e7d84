// Stand-in for the Unity engine (UnityEngine): Application. dataPath is <working directory>/Assets,
// persistentDataPath a folder "persistent" under the working directory (both may be set through EngineHost);
// Quit() ends the stand-in's frame loop after OnApplicationQuit.
using System.IO;

namespace UnityEngine {
	public class Application {
		internal static string dataPathOverride;
		internal static string persistentPathOverride;

		public static string dataPath => dataPathOverride ?? Path.Combine(Directory.GetCurrentDirectory(), "Assets").Replace('\\', '/');

		public static string persistentDataPath {
			get {
				string path = persistentPathOverride ?? Path.Combine(Directory.GetCurrentDirectory(), "persistent").Replace('\\', '/');
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static void Quit() => Engine.quitRequested = true;
	}
}
