// Stand-in for the Steam client API (Steamworks.NET names): Callback<T> and the queue of replies that RunCallbacks delivers.
using System;
using System.Collections.Generic;

namespace Steamworks {
	public sealed class Callback<T> {
		public delegate void DispatchDelegate(T param);

		private static readonly List<Callback<T>> registered = new List<Callback<T>>();

		private DispatchDelegate func;

		private Callback(DispatchDelegate func) {
			this.func = func;
			registered.Add(this);
		}

		/// The handler stays registered until Unregister.
		public static Callback<T> Create(DispatchDelegate func) {
			return new Callback<T>(func);
		}

		public void Unregister() {
			registered.Remove(this);
		}

		internal static void Dispatch(T param) {
			foreach (Callback<T> callback in registered.ToArray()) {
				callback.func(param);
			}
		}
	}

	internal static class CallbackQueue {
		private static readonly Queue<Action> pending = new Queue<Action>();

		public static void Post<T>(T param) {
			pending.Enqueue(() => Callback<T>.Dispatch(param));
		}

		/// Replies posted by a handler wait for the next RunCallbacks.
		public static void Run() {
			for (int count = pending.Count; count > 0; count--) {
				pending.Dequeue()();
			}
		}
	}
}
