// Replacement for the A* pathfinding library (Pathfinding): GraphTransform, the graph-space to world-space mapping.
using UnityEngine;

namespace Pathfinding.Util {
	/// <summary>
	/// Maps graph space to world space. The replacement's graphs lie in world space, so only the
	/// identity is provided.
	/// </summary>
	public class GraphTransform : ITransform {
		public Vector3 Transform (Vector3 position) {
			return position;
		}

		public Vector3 InverseTransform (Vector3 position) {
			return position;
		}
	}
}
