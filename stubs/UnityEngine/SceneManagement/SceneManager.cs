// Stand-in for the Unity engine (UnityEngine.SceneManagement): SceneManager and Scene. Scenes are not files: a
// scene is what the host registered for its name (EngineHost.RegisterScene); loading destroys the root objects not
// marked DontDestroyOnLoad and builds the new scene at the start of the next frame.
using System;

namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		public static int sceneCount => 1;

		public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);

		public static void LoadScene(string sceneName, LoadSceneMode mode) {
			Engine.pendingScene = sceneName;
		}

		public static AsyncOperation LoadSceneAsync(string sceneName) {
			LoadScene(sceneName);
			return new AsyncOperation();
		}

		public static Scene GetActiveScene() => new Scene(Engine.activeScene);
	}

	public enum LoadSceneMode {
		Single = 0,
		Additive = 1
	}

	public struct Scene {
		private readonly string sceneName;

		internal Scene(string name) {
			sceneName = name;
		}

		public string name => sceneName ?? "";

		public bool isLoaded => sceneName != null;

		public bool IsValid() => sceneName != null;

		public override bool Equals(object other) => other is Scene s && s.sceneName == sceneName;

		public override int GetHashCode() => sceneName == null ? 0 : sceneName.GetHashCode();

		public static bool operator ==(Scene lhs, Scene rhs) => lhs.sceneName == rhs.sceneName;

		public static bool operator !=(Scene lhs, Scene rhs) => lhs.sceneName != rhs.sceneName;
	}
}
