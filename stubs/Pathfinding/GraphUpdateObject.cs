// Replacement for the A* pathfinding library (Pathfinding): GraphUpdateObject, a change of graph nodes in an area.
using UnityEngine;

namespace Pathfinding {
	/// <summary>
	/// Describes a change of the nodes inside bounds; AstarPath.UpdateGraphs applies it.
	/// </summary>
	public class GraphUpdateObject {
		/// <summary>The area to update</summary>
		public Bounds bounds;

		/// <summary>Re-runs the graph's collision check on the nodes first</summary>
		public bool updatePhysics = true;

		/// <summary>Sets the nodes' walkability to setWalkability</summary>
		public bool modifyWalkability;

		public bool setWalkability;

		public GraphUpdateObject () {
		}

		public GraphUpdateObject (Bounds b) {
			bounds = b;
		}

		/// <summary>Applies the change to one node</summary>
		public virtual void Apply (GraphNode node) {
			if (modifyWalkability) {
				node.Walkable = setWalkability;
			}
		}
	}
}
