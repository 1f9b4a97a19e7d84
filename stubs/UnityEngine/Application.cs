// Stand-in for the Unity engine (UnityEngine): Application. dataPath is <working directory>/Assets,
// persistentDataPath a folder "persistent" under the working directory (both may be set through EngineHost);
// Quit() ends the stand-in's frame loop after OnApplicationQuit.
using System;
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

		public static string streamingAssetsPath => dataPath + "/StreamingAssets";

		public static string temporaryCachePath => Path.GetTempPath().Replace('\\', '/');

		public static bool isPlaying => true;

		public static bool isEditor => false;

		public static bool isFocused => true;

		public static RuntimePlatform platform {
			get {
				if (OperatingSystem.IsWindows()) return RuntimePlatform.WindowsPlayer;
				if (OperatingSystem.IsMacOS()) return RuntimePlatform.OSXPlayer;
				return RuntimePlatform.LinuxPlayer;
			}
		}

		public static string version => "1.0";

		public static string unityVersion => "2019.4.0f1";

		public static string productName => "Game";

		public static string companyName => "DefaultCompany";

		public static string identifier => "com.DefaultCompany.Game";

		public static SystemLanguage systemLanguage => SystemLanguage.English;

		public static int targetFrameRate { get; set; } = -1;

		public static bool runInBackground { get; set; }

		public static event Action quitting;

		public static void Quit() => Quit(0);

		public static void Quit(int exitCode) {
			Engine.quitRequested = true;
			Action handler = quitting;
			if (handler != null) handler();
		}

		public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
	}

	public enum RuntimePlatform {
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13,
		LinuxEditor = 16
	}

	public enum SystemLanguage {
		Afrikaans = 0, Arabic = 1, Basque = 2, Belarusian = 3, Bulgarian = 4, Catalan = 5, Chinese = 6, Czech = 7,
		Danish = 8, Dutch = 9, English = 10, Estonian = 11, Faroese = 12, Finnish = 13, French = 14, German = 15,
		Greek = 16, Hebrew = 17, Icelandic = 19, Indonesian = 20, Italian = 21, Japanese = 22, Korean = 23,
		Latvian = 24, Lithuanian = 25, Norwegian = 26, Polish = 27, Portuguese = 28, Romanian = 29, Russian = 30,
		SerboCroatian = 31, Slovak = 32, Slovenian = 33, Spanish = 34, Swedish = 35, Thai = 36, Turkish = 37,
		Ukrainian = 38, Vietnamese = 39, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42, Hungarian = 18
	}
}
