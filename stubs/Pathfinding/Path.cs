// Replacement for the A* pathfinding library (Pathfinding): Path, a path request and its result.
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding {
	/// <summary>A path request; after it is calculated it holds the nodes and points of the path.</summary>
	public abstract class Path {
		/// <summary>Nodes of the path from start to end</summary>
		public List<GraphNode> path;

		/// <summary>Points of the path from start to end</summary>
		public List<Vector3> vectorPath;

		/// <summary>Called when the path has been calculated (also when it failed)</summary>
		public OnPathDelegate callback;

		public PathCompleteState CompleteState { get; protected set; }

		/// <summary>Where the path is in its life cycle</summary>
		public PathState PipelineState { get; internal set; }

		/// <summary>True if the path failed (see errorLog)</summary>
		public bool error => CompleteState == PathCompleteState.Error;

		/// <summary>Why the path failed</summary>
		public string errorLog { get; private set; } = "";

		/// <summary>Marks the path as failed</summary>
		public void FailWithError (string msg) {
			errorLog += msg;
			CompleteState = PathCompleteState.Error;
		}

		/// <summary>Length of vectorPath in world units</summary>
		public float GetTotalLength () {
			if (vectorPath == null) return float.PositiveInfinity;
			float length = 0;
			for (int i = 0; i < vectorPath.Count - 1; i++) length += (vectorPath[i + 1] - vectorPath[i]).magnitude;
			return length;
		}

		/// <summary>Runs the search; AstarPath calls it for queued paths</summary>
		internal abstract void Calculate ();
	}
}
