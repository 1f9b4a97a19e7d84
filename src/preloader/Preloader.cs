using UnityEngine;

namespace Assets.preloader {
	/// <summary>
	/// Held by the "Start" scene: starts the boot sequence. The first preloader is kept across
	/// scene loads, so a later load of "Start" does not boot again.
	/// </summary>
	public class Preloader : MonoBehaviour {
		private static Preloader instance;

		private void Start() {
			if (instance != null) {
				return;
			}

			instance = this;
			DontDestroyOnLoad(gameObject);
			AppStart.Start();
		}
	}
}
