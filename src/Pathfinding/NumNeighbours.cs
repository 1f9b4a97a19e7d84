namespace Pathfinding {
	/// <summary>
	/// The number of neighbours for a given point on a grid.
	///
	/// Used to specify the connectivity for grid graphs and grid-like graphs (such as layered grid graphs and hexagonal graphs).
	///
	/// Hexagonal graphs also support the Six connectivity mode, which is the axis aligned connectivity.
	/// </summary>
	public enum NumNeighbours {
		/// <summary>Four-way connected grids connect to the neighbours up, down, left and right of a node</summary>
		Four,

		/// <summary>Eight-way connected grids connect to all 8 neighbours</summary>
		Eight,

		/// <summary>
		/// Hexagonal connectivity.
		///
		/// This mode is only used in hexagonal graphs.
		/// </summary>
		Six
	}
}
