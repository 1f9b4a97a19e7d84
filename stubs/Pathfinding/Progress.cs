// Replacement for the A* pathfinding library (Pathfinding): Progress, the value passed to scan status callbacks.
namespace Pathfinding {
	/// <summary>Progress of a scan: a fraction from 0 to 1 and what is being done.</summary>
	public struct Progress {
		public readonly float progress;
		public readonly string description;

		public Progress (float progress, string description) {
			this.progress = progress;
			this.description = description;
		}
	}
}
