using System;
using TalteRel.unityEngine._base;
using TalteRel.unityEngine.loop;
using TalteRel.unityEngine.transit;
using UnityEngine;

namespace TalteRel.unityEngine {
	/// <summary>
	/// Calls onTimeUp each time its time has passed, counted in game time (Create) or real time
	/// (CreateRealtime). With minusOnKill it fires once and then drops itself, otherwise it repeats
	/// until dropped. A timer is dropped together with its owner.
	/// </summary>
	public class Timer : DroppableItemBase {
		public delegate void OnTimeUpVoid();

		private readonly float time;
		private readonly bool realtime;
		private readonly bool minusOnKill;
		private readonly Action onTimeUp;
		private readonly IDroppableItem owner;
		private readonly LoopTransit loopTransit = new LoopTransit();
		private float elapsed;

		private Timer(float time, bool realtime, Action onTimeUp, IDroppableItem owner, bool minusOnKill) {
			this.time = time;
			this.realtime = realtime;
			this.onTimeUp = onTimeUp;
			this.owner = owner;
			this.minusOnKill = minusOnKill;

			loopTransit.LoopOn(Loops.UPDATE, Update);

			if (owner != null) {
				owner.onDrop += OnOwnerDrop;

				if (owner.dropped) {
					Drop();
				}
			}
		}

		public static Timer Create(float time, OnTimeUpVoid onTimeUp, IDroppableItem owner = null, bool minusOnKill = true) {
			return new Timer(time, false, () => onTimeUp(), owner, minusOnKill);
		}

		/// <summary>
		/// onTimeUp gets param each time.
		/// </summary>
		public static Timer Create(float time, Action<object> onTimeUp, object param, IDroppableItem owner, bool minusOnKill) {
			return new Timer(time, false, () => onTimeUp(param), owner, minusOnKill);
		}

		public static Timer CreateRealtime(float time, OnTimeUpVoid onTimeUp, IDroppableItem owner = null, bool minusOnKill = true) {
			return new Timer(time, true, () => onTimeUp(), owner, minusOnKill);
		}

		/// <summary>
		/// Time stops counting until Resume.
		/// </summary>
		public void Pause() {
			loopTransit.Pause();
		}

		public void Resume() {
			loopTransit.Play();
		}

		public override void Drop() {
			if (dropped) {
				return;
			}

			loopTransit.Drop();

			if (owner != null) {
				owner.onDrop -= OnOwnerDrop;
			}

			base.Drop();
		}

		private void Update() {
			elapsed += realtime ? Time.unscaledDeltaTime : Time.deltaTime;

			if (elapsed < time) {
				return;
			}

			elapsed -= time;
			onTimeUp();

			if (minusOnKill) {
				Drop();
			}
		}

		private void OnOwnerDrop(IDroppableItem item) {
			Drop();
		}
	}
}
