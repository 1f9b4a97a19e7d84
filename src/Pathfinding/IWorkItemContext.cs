using UnityEngine;
using UnityEngine.Assertions;
using Pathfinding.Util;

namespace Pathfinding {
	/// <summary>
	/// Provides access to some internal data and methods during graph updates.
	/// </summary>
	public interface IWorkItemContext {
		/// <summary>
		/// Schedules connectivity information to be recalculated shortly.
		/// </summary>
		void QueueFloodFill();

		/// <summary>
		/// Explicitly recalculate connectivity information.
		/// </summary>
		void EnsureValidFloodFill();
	}
}
