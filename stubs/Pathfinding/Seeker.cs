// Replacement for the A* pathfinding library (Pathfinding): Seeker, the component that requests paths for its GameObject.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Pathfinding {
	/// <summary>
	/// Requests paths and post-processes them: the first and last points are moved to the start
	/// and end points (clamped onto their nodes), then the enabled MonoModifiers on the same
	/// GameObject run. Only the latest request is returned: a path that a newer request replaced
	/// is dropped without callbacks.
	/// </summary>
	public class Seeker : MonoBehaviour {
		/// <summary>Called for every path this seeker returns, after the request's own callback</summary>
		public OnPathDelegate pathCallback;

		Path path;
		OnPathDelegate tmpPathCallback;

		/// <summary>True if the latest requested path has been returned (or nothing was requested)</summary>
		public bool IsDone () {
			return path == null || path.PipelineState >= PathState.Returned;
		}

		/// <summary>Fails the pending request; its callback still runs with error set</summary>
		public void CancelCurrentPathRequest () {
			if (!IsDone()) {
				path.FailWithError("Canceled by script (Seeker.CancelCurrentPathRequest)");
			}
		}

		public Path StartPath (Vector3 start, Vector3 end, OnPathDelegate callback) {
			return StartPath(ABPath.Construct(start, end, null), callback);
		}

		public Path StartPath (Path p, OnPathDelegate callback = null) {
			if (path != null && !IsDone() && !path.error) {
				path.FailWithError("Canceled path because a new one was requested");
			}
			path = p;
			tmpPathCallback = callback;
			p.callback = OnPathComplete;
			foreach (var modifier in Modifiers()) modifier.PreProcess(p);
			AstarPath.StartPath(p);
			return p;
		}

		IEnumerable<MonoModifier> Modifiers () {
			return GetComponents<MonoModifier>().Where(m => m.enabled).OrderBy(m => m.Order);
		}

		void OnPathComplete (Path p) {
			if (p != path) return;
			if (!p.error) {
				if (p is ABPath ab) SnapEnds(ab);
				foreach (var modifier in Modifiers()) modifier.Apply(p);
			}
			tmpPathCallback?.Invoke(p);
			pathCallback?.Invoke(p);
		}

		static void SnapEnds (ABPath p) {
			var points = p.vectorPath;
			if (points.Count == 1) points.Add(points[0]);
			points[0] = p.startNode.ClosestPointOnNode(p.startPoint);
			points[points.Count - 1] = p.endNode.ClosestPointOnNode(p.endPoint);
		}
	}
}
