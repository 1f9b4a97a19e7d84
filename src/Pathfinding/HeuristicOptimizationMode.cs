namespace Pathfinding {
	/// <summary>
	/// Heuristic Optimization mode for Uncapped heuristics.
	/// </summary>
	public enum HeuristicOptimizationMode {
		/// <summary>Does not optimize the search.</summary>
		None,
		/// <summary>
		/// Members run from 0 to 3. Unity stores the integer, so reordering them changes saved
		/// settings.
		/// </summary>
		Random,
		RandomSpreadOut,
		Custom,
	}
}
