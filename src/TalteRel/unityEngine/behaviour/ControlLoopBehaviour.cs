using System;
using TalteRel.unityEngine._base;
using TalteRel.unityEngine.transit;

namespace TalteRel.unityEngine.behaviour {
	/// <summary>
	/// Loops set with LoopOn run only between Play and Pause; it starts paused. Initialize and
	/// Uninitialize call OnInitialize and OnUninitialize once each; Drop uninitializes and stops
	/// the loops.
	/// </summary>
	public abstract class ControlLoopBehaviour : DroppableItemBase, IControllable, ILoopable {
		private readonly LoopTransit loopTransit = new LoopTransit();

		protected ControlLoopBehaviour() {
			loopTransit.Pause();
		}

		public bool initialized { get; private set; }

		public void Initialize() {
			if (initialized || dropped) {
				return;
			}

			initialized = true;
			OnInitialize();
		}

		public void Uninitialize() {
			if (!initialized) {
				return;
			}

			initialized = false;
			OnUninitialize();
		}

		protected virtual void OnInitialize() {
		}

		protected virtual void OnUninitialize() {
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

		public override void Drop() {
			if (dropped) {
				return;
			}

			Uninitialize();
			loopTransit.Drop();
			base.Drop();
		}
	}
}
