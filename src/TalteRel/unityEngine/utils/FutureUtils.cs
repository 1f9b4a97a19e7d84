using System;
using System.Collections.Generic;
using TalteRel.common.future;
using TalteRel.common.future.coroutine;
using TalteRel.unityEngine.future;

namespace TalteRel.unityEngine.utils {
	/// <summary>
	/// Shorthands for building futures; each is returned not yet run.
	/// </summary>
	public static class FutureUtils {
		public static CoroutineFuture Coroutine(Func<IEnumerator<IFuture>> func) {
			return new CoroutineFuture(func);
		}

		public static CoroutineFuture<T1, T2> Coroutine<T1, T2>(Func<T1, T2, IEnumerator<IFuture>> func, T1 param1, T2 param2) {
			return new CoroutineFuture<T1, T2>(func, param1, param2);
		}

		/// <summary>
		/// Waits the given seconds of game time.
		/// </summary>
		public static WaitFuture Wait(float time) {
			return new WaitFuture(time);
		}
	}
}
