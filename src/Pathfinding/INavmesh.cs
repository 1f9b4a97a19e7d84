using System;

namespace Pathfinding {
	/// <summary>
	/// Nodes are visited through a callback instead of being returned as a collection.
	/// </summary>
	public interface INavmesh {
		/// <summary>Calls del with every node in the graph (or chunk of the graph)</summary>
		void GetNodes(Action<GraphNode> del);
	}
}
