// Stand-in for the Unity engine (UnityEngine): coroutines and the yield instructions they wait on
// (run by the stand-in's frame loop).
using System.Collections;

namespace UnityEngine {
	public class YieldInstruction {
	}

	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal readonly System.Collections.Generic.Stack<IEnumerator> stack = new System.Collections.Generic.Stack<IEnumerator>();
		internal bool finished;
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
}
