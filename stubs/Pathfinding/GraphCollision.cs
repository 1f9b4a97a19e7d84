// Replacement for the A* pathfinding library (Pathfinding): GraphCollision, the obstacle check of grid graphs.
using UnityEngine;

namespace Pathfinding {
	/// <summary>
	/// Decides whether a grid cell is walkable by looking for colliders around its centre
	/// (2D physics: the grid lies in the XY plane).
	/// </summary>
	public class GraphCollision {
		/// <summary>Diameter of the check circle, in cells (1 = one node wide)</summary>
		public float diameter = 1F;

		/// <summary>Layers that hold obstacles</summary>
		public LayerMask mask;

		float finalRadius;

		/// <summary>Sets the check radius in world units for the graph's node size</summary>
		internal void Initialize (float nodeSize) {
			finalRadius = diameter * nodeSize * 0.5F;
		}

		/// <summary>True if no collider on mask is found at position (the cell is walkable)</summary>
		public bool Check (Vector3 position) {
			return Physics2D.OverlapCircle(position, finalRadius, mask) == null;
		}
	}
}
