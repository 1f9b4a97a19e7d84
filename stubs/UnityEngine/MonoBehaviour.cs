// Stand-in for the Unity engine (UnityEngine): MonoBehaviour, the base of scripts; its messages (Awake, Start,
// Update, ...) are called by the stand-in's frame loop (Engine), coroutines run there too.
using System;
using System.Collections;

namespace UnityEngine {
	public class MonoBehaviour : Behaviour {
		// Lifecycle state kept by the frame loop.
		internal bool awoken;
		internal bool onEnableCalled;
		internal bool started;
		internal bool startQueued;

		internal override void OnCloned() {
			awoken = false;
			onEnableCalled = false;
			started = false;
			startQueued = false;
		}

		public Coroutine StartCoroutine(IEnumerator routine) {
			if (routine == null) throw new NullReferenceException("routine is null");
			return Coroutines.Start(this, routine);
		}
	}
}
