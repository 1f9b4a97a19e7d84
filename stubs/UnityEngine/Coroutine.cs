// Stand-in for the Unity engine (UnityEngine): coroutines and the yield instructions they wait on
// (run by the stand-in's frame loop).
using System;
using System.Collections;

namespace UnityEngine {
	public class YieldInstruction {
	}

	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal readonly System.Collections.Generic.Stack<IEnumerator> stack = new System.Collections.Generic.Stack<IEnumerator>();
		internal bool finished;
		internal Coroutines.Phase phase;
		internal int readyFrame;
		internal float waitUntil;
		internal object waitingOn;

		internal Coroutine() {
		}
	}

	public sealed class WaitForSeconds : YieldInstruction {
		internal float m_Seconds;

		public WaitForSeconds(float seconds) {
			m_Seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction {
	}

	public sealed class WaitForFixedUpdate : YieldInstruction {
	}

	public abstract class CustomYieldInstruction : IEnumerator {
		public abstract bool keepWaiting { get; }

		public object Current => null;

		public bool MoveNext() => keepWaiting;

		public virtual void Reset() {
		}
	}

	public class WaitForSecondsRealtime : CustomYieldInstruction {
		private float m_WaitUntilTime = -1f;

		public float waitTime { get; set; }

		public WaitForSecondsRealtime(float time) {
			waitTime = time;
		}

		public override bool keepWaiting {
			get {
				if (m_WaitUntilTime < 0f) m_WaitUntilTime = Time.realtimeSinceStartup + waitTime;
				bool wait = Time.realtimeSinceStartup < m_WaitUntilTime;
				if (!wait) m_WaitUntilTime = -1f;
				return wait;
			}
		}

		public override void Reset() {
			m_WaitUntilTime = -1f;
		}
	}

	public sealed class WaitUntil : CustomYieldInstruction {
		private readonly Func<bool> m_Predicate;

		public WaitUntil(Func<bool> predicate) {
			m_Predicate = predicate;
		}

		public override bool keepWaiting => !m_Predicate();
	}

	public sealed class WaitWhile : CustomYieldInstruction {
		private readonly Func<bool> m_Predicate;

		public WaitWhile(Func<bool> predicate) {
			m_Predicate = predicate;
		}

		public override bool keepWaiting => m_Predicate();
	}
}
