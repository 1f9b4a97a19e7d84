// Replacement for the A* pathfinding library (Pathfinding): AILerp, a movement script that moves along paths at a fixed speed.
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding {
	/// <summary>
	/// Moves its transform along the latest path returned by the Seeker on the same GameObject.
	/// In this project the owner steps it: each ManualUpdate advances speed * Time.deltaTime
	/// along the path. The position follows the path only; a new path starts from the point of
	/// that path closest to the transform.
	/// </summary>
	public class AILerp : MonoBehaviour {
		/// <summary>When false ManualUpdate does not move</summary>
		public bool canMove = true;

		/// <summary>Speed in world units per second</summary>
		public float speed = 3;

		/// <summary>Kept as a setting; the replacement never rotates the transform (the game turns it off)</summary>
		public bool enableRotation = true;

		/// <summary>Kept as a setting; the replacement always switches paths without blending (the game turns it off)</summary>
		public bool interpolatePathSwitches = true;

		/// <summary>True when the end of the current path has been reached</summary>
		public bool targetReached { get; private set; }

		Seeker seeker;
		List<Vector3> points;
		int next;
		Vector3 position;

		void OnEnable () {
			seeker = GetComponent<Seeker>();
			if (seeker != null) seeker.pathCallback += OnPathComplete;
		}

		void OnDisable () {
			if (seeker != null) seeker.pathCallback -= OnPathComplete;
		}

		/// <summary>Takes the new path unless it failed; the previous path is kept on failure</summary>
		void OnPathComplete (Path p) {
			if (p.error || p.vectorPath.Count == 0) return;
			points = p.vectorPath;
			targetReached = false;
			MoveToClosestPoint(transform.position);
		}

		void MoveToClosestPoint (Vector3 from) {
			position = points[0];
			next = 1;
			float best = (from - position).sqrMagnitude;
			for (int i = 0; i < points.Count - 1; i++) {
				var a = points[i];
				var ab = points[i + 1] - a;
				float len2 = ab.sqrMagnitude;
				float t = len2 > 0 ? Mathf.Clamp01(Vector3.Dot(from - a, ab) / len2) : 0;
				var q = a + ab * t;
				float d = (from - q).sqrMagnitude;
				if (d < best) {
					best = d;
					position = q;
					next = i + 1;
				}
			}
		}

		/// <summary>Moves speed * Time.deltaTime along the path and sets targetReached at its end</summary>
		public void ManualUpdate () {
			if (!canMove || points == null) return;
			float remaining = speed * Time.deltaTime;
			while (next < points.Count) {
				var toNext = points[next] - position;
				float d = toNext.magnitude;
				if (d > remaining) {
					position += toNext * (remaining / d);
					break;
				}
				position = points[next];
				remaining -= d;
				next++;
			}
			if (next >= points.Count) targetReached = true;
			transform.position = position;
		}
	}
}
