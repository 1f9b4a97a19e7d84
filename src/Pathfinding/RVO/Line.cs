/*
 * A plain value pairing a 2D point with a 2D direction vector.
 */
using UnityEngine;

namespace Pathfinding.RVO {
	public struct Line {
		public Vector2 point;
		public Vector2 dir;
	}
}
