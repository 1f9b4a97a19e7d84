// Replacement for the A* pathfinding library (Pathfinding): NNInfo and NNInfoInternal, results of nearest node queries.
using UnityEngine;

namespace Pathfinding {
	/// <summary>Result of a graph's nearest node query.</summary>
	public struct NNInfoInternal {
		/// <summary>The nearest node, null if none was suitable</summary>
		public GraphNode node;

		/// <summary>The node's position: the point the query was snapped to</summary>
		public Vector3 clampedPosition;

		public NNInfoInternal (GraphNode node) {
			this.node = node;
			clampedPosition = node != null ? (Vector3)node.position : Vector3.zero;
		}
	}

	/// <summary>Result of AstarPath.GetNearest.</summary>
	public struct NNInfo {
		/// <summary>The nearest node, null if none was suitable</summary>
		public readonly GraphNode node;

		/// <summary>The node's position: the point the query was snapped to</summary>
		public readonly Vector3 position;

		public NNInfo (NNInfoInternal internalInfo) {
			node = internalInfo.node;
			position = internalInfo.clampedPosition;
		}
	}
}
