// Stand-in for the Unity engine (UnityEngine.Events): UnityEvent and UnityAction. Listeners added at run time are
// called in order by Invoke.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events {
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public abstract class UnityEventBase {
		internal readonly List<Delegate> listeners = new List<Delegate>();

		public void RemoveAllListeners() => listeners.Clear();

		internal UnityEventBase CloneEmpty() => (UnityEventBase)Activator.CreateInstance(GetType(), true);

		internal Delegate[] Snapshot() => listeners.ToArray();
	}

	[Serializable]
	public class UnityEvent : UnityEventBase {
		public void AddListener(UnityAction call) => listeners.Add(call);

		public void Invoke() {
			foreach (Delegate d in Snapshot()) ((UnityAction)d)();
		}
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase {
		public void AddListener(UnityAction<T0> call) => listeners.Add(call);

		public void Invoke(T0 arg0) {
			foreach (Delegate d in Snapshot()) ((UnityAction<T0>)d)(arg0);
		}
	}
}
