/*
 * Queues actions from any thread into one of 64 numbered loop slots. Each slot's batch runs when
 * Process is called for that slot. Only indexes 0 to 63 exist, and any other index makes the list
 * indexers throw.
 */
using System;
using System.Collections.Generic;

namespace TalteRel.unityEngine.utils {
	public static class SyncHelper {
		private static readonly List<List<Action>> calls;
		private static readonly List<int> callsCount;
		private static readonly object syncRoot;

		static SyncHelper() {
			calls = new List<List<Action>>();
			callsCount = new List<int>();
			syncRoot = new object();

			for (int i = 0; i < 64; i++) {
				calls.Add(new List<Action>());
				callsCount.Add(0);
			}
		}

		public static void Add(Action method, int loopType) {
			lock (syncRoot) {
				calls[loopType].Add(method);
				callsCount[loopType] = callsCount[loopType] + 1;
			}
		}

		public static void Process(int loopType) {
			// This unlocked check skips the lock when nothing is queued. An Add that lands just
			// after this check is run on the next Process call.
			if (callsCount[loopType] == 0) {
				return;
			}

			List<Action> executeList;

			lock (syncRoot) {
				// The batch is copied and cleared under the lock and then run outside it. An
				// action that calls Add therefore goes into the next batch, not this one.
				executeList = new List<Action>(calls[loopType]);
				callsCount[loopType] = 0;
				calls[loopType].Clear();
			}

			foreach (Action method in executeList) {
				method();
			}
		}
	}
}
