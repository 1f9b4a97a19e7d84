using System;
using TalteRel.unityEngine._base;
using TalteRel.unityEngine.behaviour;
using TalteRel.unityEngine.transit;

namespace TalteRel.unityEngine.loop {
	/// <summary>
	/// Base for objects whose loops run from LoopOn until they are dropped.
	/// </summary>
	public abstract class LoopBehaviour : DroppableItemBase, ILoopable {
		protected readonly LoopTransit loopTransit = new LoopTransit();

		public void LoopOn(int loopType, Action action) {
			loopTransit.LoopOn(loopType, action);
		}

		public void LoopOff(int loopType) {
			loopTransit.LoopOff(loopType);
		}

		public override void Drop() {
			if (dropped) {
				return;
			}

			loopTransit.Drop();
			base.Drop();
		}
	}
}
