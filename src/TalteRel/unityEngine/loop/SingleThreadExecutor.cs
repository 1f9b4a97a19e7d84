using System.Threading;
using TalteRel.common.thread;

namespace TalteRel.unityEngine.loop {
	/// <summary>
	/// One worker thread, so jobs run one at a time in the order they were added.
	/// </summary>
	public class SingleThreadExecutor : FixedThreadsExecutor {
		public SingleThreadExecutor(ThreadPriority priority) : base(1, priority) {
		}
	}
}
