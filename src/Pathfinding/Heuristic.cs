namespace Pathfinding {
	/// <summary>
	/// Heuristic to use for pathfinding.
	/// </summary>
	public enum Heuristic {
		/// <summary>
		/// Manhattan distance.
		/// See: https://en.wikipedia.org/wiki/Taxicab_geometry
		/// </summary>
		Manhattan,
		/// <summary>
		/// Diagonal distance.
		/// See: https://en.wikipedia.org/wiki/Chebyshev_distance
		/// </summary>
		DiagonalManhattan,
		/// <summary>
		/// Euclidean distance.
		/// See: https://en.wikipedia.org/wiki/Euclidean_distance
		/// </summary>
		Euclidean,
		/// <summary>
		/// Use no heuristic.
		/// See: https://en.wikipedia.org/wiki/Dijkstra's_algorithm
		/// </summary>
		None,
	}
}
