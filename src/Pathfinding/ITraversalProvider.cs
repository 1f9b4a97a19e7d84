namespace Pathfinding {
	/// <summary>
	/// Provides additional per-node traversability information.
	/// </summary>
	public interface ITraversalProvider {
		/// <summary>
		/// Determines if a node can be traversed.
		/// </summary>
		bool CanTraverse(Path path, GraphNode node);

		/// <summary>
		/// Extra traversal cost for a node.
		/// The final value is added to the cost of moving to a node.
		/// </summary>
		uint GetTraversalCost(Path path, GraphNode node);
	}
}
