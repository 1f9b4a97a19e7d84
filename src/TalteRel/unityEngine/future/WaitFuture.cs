using TalteRel.unityEngine.behaviour;
using TalteRel.unityEngine.loop;
using UnityEngine;

namespace TalteRel.unityEngine.future {
	/// <summary>
	/// Completes once its time has passed in game time after Run.
	/// </summary>
	public class WaitFuture : FutureBehaviour {
		private readonly float time;
		private float elapsed;

		public WaitFuture(float time) {
			this.time = time;
		}

		protected override void OnRun() {
			LoopOn(Loops.UPDATE, Update);
			Play();
		}

		private void Update() {
			elapsed += Time.deltaTime;

			if (elapsed >= time) {
				Complete();
			}
		}

		protected override void OnComplete() {
		}
	}
}
