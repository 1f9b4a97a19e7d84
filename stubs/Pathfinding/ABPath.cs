// Replacement for the A* pathfinding library (Pathfinding): ABPath, a path from point A to point B.
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding {
	/// <summary>A path from startPoint to endPoint, searched with A* over the graph's connections.</summary>
	public class ABPath : Path {
		public Vector3 startPoint;
		public Vector3 endPoint;
		public GraphNode startNode;
		public GraphNode endNode;

		public static ABPath Construct (Vector3 start, Vector3 end, OnPathDelegate callback = null) {
			return new ABPath { startPoint = start, endPoint = end, callback = callback };
		}

		/// <summary>
		/// The start node is the walkable node nearest to startPoint; the end node is the walkable
		/// node nearest to endPoint among those reachable from the start, so an unreachable target
		/// gives a path to the closest reachable spot. Costs and the heuristic are Euclidean
		/// distances between node positions.
		/// </summary>
		internal override void Calculate () {
			startNode = AstarPath.active.GetNearest(startPoint, NNConstraint.Default).node;
			if (startNode == null) {
				FailWithError("Couldn't find a node close to the start point");
				return;
			}
			var endConstraint = NNConstraint.Default;
			endConstraint.constrainArea = true;
			endConstraint.area = (int)startNode.Area;
			endNode = AstarPath.active.GetNearest(endPoint, endConstraint).node;
			if (endNode == null) {
				FailWithError("Couldn't find a node close to the end point");
				return;
			}

			var cost = new Dictionary<GraphNode, float> { [startNode] = 0 };
			var parent = new Dictionary<GraphNode, GraphNode>();
			var closed = new HashSet<GraphNode>();
			var open = new PriorityQueue<GraphNode, float>();
			open.Enqueue(startNode, (endNode.position - startNode.position).magnitude);
			while (open.TryDequeue(out var current, out _)) {
				if (current == endNode) break;
				if (!closed.Add(current)) continue;
				float currentCost = cost[current];
				current.GetConnections(other => {
					float g = currentCost + (other.position - current.position).magnitude;
					if (cost.TryGetValue(other, out var known) && known <= g) return;
					cost[other] = g;
					parent[other] = current;
					open.Enqueue(other, g + (endNode.position - other.position).magnitude);
				});
			}
			if (endNode != startNode && !parent.ContainsKey(endNode)) {
				FailWithError("Searched all reachable nodes, but could not find target");
				return;
			}

			path = new List<GraphNode>();
			for (var node = endNode; node != startNode; node = parent[node]) path.Add(node);
			path.Add(startNode);
			path.Reverse();
			vectorPath = new List<Vector3>(path.Count);
			foreach (var node in path) vectorPath.Add((Vector3)node.position);
			CompleteState = PathCompleteState.Complete;
		}
	}
}
