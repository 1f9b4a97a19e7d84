// Replacement for the A* pathfinding library (Pathfinding): SimpleSmoothModifier, a path modifier that rounds corners.
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding {
	/// <summary>
	/// Smooths vectorPath. Only SmoothType.Simple changes the path: each segment is split into
	/// pieces (2^subdivisions per segment, or pieces of at most maxSegmentLength with
	/// uniformLength), then every inner point is pulled toward the middle of its neighbours by
	/// strength, iterations times. The end points stay. The other types leave the path as it is.
	/// </summary>
	public class SimpleSmoothModifier : MonoModifier {
		public enum SmoothType {
			Simple,
			Bezier,
			OffsetSimple,
			CurvedNonuniform
		}

		public SmoothType smoothType = SmoothType.Simple;

		public int subdivisions = 2;

		public int iterations = 2;

		public float strength = 0.5F;

		public bool uniformLength = true;

		public float maxSegmentLength = 2F;

		public override int Order => 50;

		public override void Apply (Path p) {
			if (smoothType != SmoothType.Simple || p.vectorPath == null || p.vectorPath.Count < 3) return;
			p.vectorPath = SmoothSimple(p.vectorPath);
		}

		List<Vector3> SmoothSimple (List<Vector3> path) {
			var points = new List<Vector3>();
			for (int i = 0; i < path.Count - 1; i++) {
				var a = path[i];
				var b = path[i + 1];
				int pieces = uniformLength ? Mathf.Max(1, Mathf.CeilToInt((b - a).magnitude / maxSegmentLength)) : 1 << Mathf.Max(0, subdivisions);
				for (int k = 0; k < pieces; k++) points.Add(a + (b - a) * ((float)k / pieces));
			}
			points.Add(path[path.Count - 1]);

			for (int it = 0; it < iterations; it++) {
				var previous = points.ToArray();
				for (int i = 1; i < points.Count - 1; i++) {
					var middle = (previous[i - 1] + previous[i + 1]) * 0.5F;
					points[i] = previous[i] + (middle - previous[i]) * strength;
				}
			}
			return points;
		}
	}
}
