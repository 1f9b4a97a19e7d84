// Replacement for the A* pathfinding library (Pathfinding): NavGraph, the base of graphs.
using System;
using UnityEngine;

namespace Pathfinding {
	/// <summary>A navigation graph held by AstarPath.graphs.</summary>
	public abstract class NavGraph {
		/// <summary>Calls action with every node of the graph</summary>
		public abstract void GetNodes (Action<GraphNode> action);

		/// <summary>Builds the graph's nodes; AstarPath.Scan calls it</summary>
		protected internal abstract void ScanInternal ();

		/// <summary>Applies a graph update to the nodes inside its bounds</summary>
		protected internal abstract void UpdateArea (GraphUpdateObject o);

		/// <summary>
		/// The suitable node closest to position (any node when constraint is null), looked up
		/// over all nodes.
		/// </summary>
		public virtual NNInfoInternal GetNearest (Vector3 position, NNConstraint constraint = null) {
			GraphNode best = null;
			float bestDist = float.PositiveInfinity;
			var p = (Int3)position;
			GetNodes(node => {
				if (constraint != null && !constraint.Suitable(node)) return;
				float d = (node.position - p).magnitude;
				if (d < bestDist) {
					bestDist = d;
					best = node;
				}
			});
			return new NNInfoInternal(best);
		}
	}
}
