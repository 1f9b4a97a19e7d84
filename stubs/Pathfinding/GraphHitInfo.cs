// Replacement for the A* pathfinding library (Pathfinding): GraphHitInfo, the result of a graph linecast.
using UnityEngine;

namespace Pathfinding {
	/// <summary>What a linecast on a graph hit.</summary>
	public struct GraphHitInfo {
		/// <summary>Start of the line</summary>
		public Vector3 origin;
		/// <summary>Where the line hit the border of the walkable area</summary>
		public Vector3 point;
		/// <summary>Last node the line passed before the hit</summary>
		public GraphNode node;
	}
}
