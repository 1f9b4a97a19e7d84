using System;
using TalteRel.common.future;
using TalteRel.unityEngine.transit;

namespace TalteRel.unityEngine.behaviour {
	/// <summary>
	/// A future whose work runs in loops: LoopOn in OnRun, then Play. The loops stop for good when
	/// the future completes or is cancelled.
	/// </summary>
	public abstract class FutureBehaviour : Future, ILoopable, IPlayable {
		private readonly LoopTransit loopTransit = new LoopTransit();

		protected FutureBehaviour() {
			loopTransit.Pause();
			AddListener(f => loopTransit.Drop());
		}

		public void LoopOn(int loopType, Action action) {
			loopTransit.LoopOn(loopType, action);
		}

		public void LoopOff(int loopType) {
			loopTransit.LoopOff(loopType);
		}

		public void Play() {
			loopTransit.Play();
		}

		public void Pause() {
			loopTransit.Pause();
		}
	}
}
