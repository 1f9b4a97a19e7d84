// Stand-in for the Unity engine (UnityEngine.SceneManagement): SceneManager. Scenes are not files: a scene is what
// the host registered for its name (EngineHost.RegisterScene); loading destroys the root objects not marked
// DontDestroyOnLoad and builds the new scene at the start of the next frame.
namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
	}
}
