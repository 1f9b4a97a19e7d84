// Stand-in for the Unity engine (UnityEngine): 2D physics. The layer collision matrix is kept for real; queries
// (Raycast, OverlapCircle*) test the bounds of active, enabled colliders on the masked layers; a step (each fixed
// update when autoSimulation is on) moves simulated bodies by their velocity. No contacts are made:
// collision and trigger messages come only from callers.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Physics2D {
		private static readonly int[] collisionMasks = new int[32];
		internal static readonly List<Collider2D> colliders = new List<Collider2D>();
		internal static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();

		public static bool autoSimulation { get; set; } = true;

		static Physics2D() => Reset();

		internal static void Reset() {
			Array.Fill(collisionMasks, -1);
			colliders.Clear();
			bodies.Clear();
			autoSimulation = true;
		}

		// ---- layer collision matrix ----

		public static void IgnoreLayerCollision(int layer1, int layer2) => IgnoreLayerCollision(layer1, layer2, true);

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore) {
			if (layer1 < 0 || layer1 > 31 || layer2 < 0 || layer2 > 31) throw new ArgumentOutOfRangeException("layer", "layer numbers must be between 0 and 31");
			if (ignore) {
				collisionMasks[layer1] &= ~(1 << layer2);
				collisionMasks[layer2] &= ~(1 << layer1);
			} else {
				collisionMasks[layer1] |= 1 << layer2;
				collisionMasks[layer2] |= 1 << layer1;
			}
		}

		public static bool GetIgnoreLayerCollision(int layer1, int layer2) => (collisionMasks[layer1] & (1 << layer2)) == 0;

		// No contacts are made, so there is no pair of colliders to keep apart.
		public static void IgnoreCollision(Collider2D collider1, Collider2D collider2) {
		}

		public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore) {
		}

		// ---- simulation ----

		internal static void Step(float dt) {
			foreach (Rigidbody2D body in bodies.ToArray()) {
				if (body.destroyed) {
					bodies.Remove(body);
					continue;
				}
				if (!body.gameObject.activeInHierarchy) continue;
				Vector2 v = body.velocity;
				if (v.x != 0f || v.y != 0f) body.transform.position += (Vector3)(v * dt);
			}
		}

		// ---- queries ----

		private static IEnumerable<Collider2D> Candidates(int layerMask) {
			colliders.RemoveAll(dead => dead.destroyed);
			for (int i = 0; i < colliders.Count; i++) {
				Collider2D c = colliders[i];
				if (!c.enabled || !c.gameObject.activeInHierarchy) continue;
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				yield return c;
			}
		}

		private static bool OverlapsCircle(Bounds b, Vector2 point, float radius) {
			Vector3 closest = b.ClosestPoint(new Vector3(point.x, point.y, b.center.z));
			float dx = closest.x - point.x, dy = closest.y - point.y;
			return dx * dx + dy * dy <= radius * radius;
		}

		public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) {
			Collider2D[] all = OverlapCircleAll(point, radius, layerMask);
			return all.Length > 0 ? all[0] : null;
		}

		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask) {
			List<Collider2D> result = new List<Collider2D>();
			foreach (Collider2D c in Candidates(layerMask)) {
				if (OverlapsCircle(c.bounds, point, radius)) result.Add(c);
			}
			return result.ToArray();
		}

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) {
			Vector2 dir = direction.normalized;
			RaycastHit2D nearest = default(RaycastHit2D);
			foreach (Collider2D c in Candidates(layerMask)) {
				if (Cast(c, origin, dir, distance, out RaycastHit2D hit) && (!nearest || hit.distance < nearest.distance)) nearest = hit;
			}
			return nearest;
		}

		// Ray against the collider's bounds (slab test).
		private static bool Cast(Collider2D c, Vector2 origin, Vector2 dir, float distance, out RaycastHit2D hit) {
			hit = default(RaycastHit2D);
			Bounds b = c.bounds;
			Vector2 min = b.min, max = b.max;
			float tMin = 0f, tMax = distance;
			Vector2 normal = Vector2.zero;
			for (int axis = 0; axis < 2; axis++) {
				float o = origin[axis], d = dir[axis];
				if (Math.Abs(d) < 1E-9f) {
					if (o < min[axis] || o > max[axis]) return false;
					continue;
				}
				float t1 = (min[axis] - o) / d, t2 = (max[axis] - o) / d;
				Vector2 n = Vector2.zero;
				n[axis] = -Math.Sign(d);
				if (t1 > t2) {
					float tmp = t1;
					t1 = t2;
					t2 = tmp;
				}
				if (t1 > tMin) {
					tMin = t1;
					normal = n;
				}
				if (t2 < tMax) tMax = t2;
				if (tMin > tMax) return false;
			}
			bool inside = origin.x >= min.x && origin.x <= max.x && origin.y >= min.y && origin.y <= max.y;
			Vector2 point = origin + dir * tMin;
			hit = new RaycastHit2D(c, point, inside ? -dir : normal, tMin);
			return true;
		}
	}

	public struct RaycastHit2D {
		private readonly Collider2D m_Collider;

		internal RaycastHit2D(Collider2D collider, Vector2 point, Vector2 normal, float distance) {
			m_Collider = collider;
			this.point = point;
			this.normal = normal;
			this.distance = distance;
		}

		public Vector2 point { get; set; }
		public Vector2 normal { get; set; }
		public float distance { get; set; }
		public Collider2D collider => m_Collider;
		public Transform transform => m_Collider != null ? m_Collider.transform : null;

		public static implicit operator bool(RaycastHit2D hit) => hit.m_Collider != null;
	}

	// The stand-in makes no contacts; a caller that raises a collision fills these in.
	public struct ContactPoint2D {
		public Vector2 point { get; set; }
		public Vector2 normal { get; set; }
	}

	public class Collision2D {
		public Collider2D collider { get; set; }
		public ContactPoint2D[] contacts { get; set; } = new ContactPoint2D[0];
		public GameObject gameObject => collider != null ? collider.gameObject : null;
	}
}
