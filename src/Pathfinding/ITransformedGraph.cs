using Pathfinding.Util;

namespace Pathfinding {
	/// <summary>
	/// Handles transformations between world space and internal graph space for graphs that can be arbitrarily rotated.
	///
	/// See: <see cref="Pathfinding.Util.GraphTransform"/>
	/// </summary>
	public interface ITransformedGraph {
		/// <summary>
		/// Matrices for transforming to and from graph space.
		/// See: <see cref="Pathfinding.Util.GraphTransform"/>
		/// </summary>
		GraphTransform transform { get; }
	}
}
