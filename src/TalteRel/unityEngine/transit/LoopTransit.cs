using System;
using System.Collections.Generic;
using TalteRel.unityEngine._base;
using TalteRel.unityEngine.behaviour;
using TalteRel.unityEngine.loop;

namespace TalteRel.unityEngine.transit {
	/// <summary>
	/// Calls one action per loop type each time that loop runs, while playing (from the start) and
	/// until dropped.
	/// </summary>
	public class LoopTransit : DroppableItemBase, ILoopable, IPlayable {
		private readonly Dictionary<int, Action> actions = new Dictionary<int, Action>();
		private bool playing = true;

		/// <summary>
		/// A second action for the same loop type replaces the first.
		/// </summary>
		public void LoopOn(int loopType, Action action) {
			if (dropped) {
				return;
			}

			if (!actions.ContainsKey(loopType)) {
				LoopRunner.Add(loopType, this);
			}

			actions[loopType] = action;
		}

		public void LoopOff(int loopType) {
			if (actions.Remove(loopType)) {
				LoopRunner.Remove(loopType, this);
			}
		}

		public void Play() {
			playing = true;
		}

		public void Pause() {
			playing = false;
		}

		public override void Drop() {
			if (dropped) {
				return;
			}

			foreach (int loopType in new List<int>(actions.Keys)) {
				LoopOff(loopType);
			}

			base.Drop();
		}

		internal void Tick(int loopType) {
			Action action;

			if (playing && !dropped && actions.TryGetValue(loopType, out action)) {
				action();
			}
		}
	}
}
