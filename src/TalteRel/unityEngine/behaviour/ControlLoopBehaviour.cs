using TalteRel.unityEngine.loop;

namespace TalteRel.unityEngine.behaviour {
	/// <summary>
	/// Loops set with LoopOn run only between Play and Pause; it starts paused. Initialize and
	/// Uninitialize call OnInitialize and OnUninitialize once each; Drop uninitializes and stops
	/// the loops.
	/// </summary>
	public abstract class ControlLoopBehaviour : LoopBehaviour, IControllable {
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
			base.Drop();
		}
	}
}
