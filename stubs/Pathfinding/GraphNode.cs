// Replacement for the A* pathfinding library (Pathfinding): GraphNode, a node of a graph.
using System;
using UnityEngine;

namespace Pathfinding {
	/// <summary>A node of a navigation graph.</summary>
	public abstract class GraphNode {
		/// <summary>Position of the node in world space (integer millimetres)</summary>
		public Int3 position;

		/// <summary>True if units can stand on and move through the node</summary>
		public bool Walkable { get; set; }

		/// <summary>
		/// Connected component of the node: walkable nodes that reach each other share one
		/// number, starting at 1. Unwalkable nodes have area 0.
		/// </summary>
		public uint Area { get; set; }

		/// <summary>Calls action with every node this node is connected to</summary>
		public abstract void GetConnections (Action<GraphNode> action);

		/// <summary>Point on the node's surface closest to p</summary>
		public abstract Vector3 ClosestPointOnNode (Vector3 p);
	}
}
