// Stand-in for the Unity engine (UnityEngine): 2D physics. The layer collision matrix is kept for real; queries
// (Raycast, OverlapCircle*) test the bounds of active, enabled colliders on the masked layers. A step (each fixed
// update when autoSimulation is on, else Simulate) moves bodies by their velocity and makes plain contacts between
// colliders whose bounds overlap, where one of them is on a body, the two are on different bodies, their layers
// collide and the pair is not ignored: OnTriggerEnter2D/Stay2D/Exit2D when one is a trigger, else
// OnCollisionEnter2D/Exit2D (no exit for a destroyed collider). A body's move that would take one of its solid colliders into another solid collider
// is not made; the two touch. A body in Continuous detection mode sweeps its move in parts no longer than its
// smallest collider, makes the contacts it meets on the way and stops at its first new one, so a fast shot does not
// pass through. No solver beyond that.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Physics2D {
		private static readonly int[] collisionMasks = new int[32];
		internal static readonly List<Collider2D> colliders = new List<Collider2D>();
		internal static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();
		private static readonly HashSet<long> ignoredPairs = new HashSet<long>();
		private static Dictionary<long, Contact> touching = new Dictionary<long, Contact>();

		public static bool autoSimulation { get; set; } = true;

		static Physics2D() => Reset();

		internal static void Reset() {
			Array.Fill(collisionMasks, -1);
			colliders.Clear();
			bodies.Clear();
			ignoredPairs.Clear();
			touching.Clear();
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

		public static void IgnoreCollision(Collider2D collider1, Collider2D collider2) => IgnoreCollision(collider1, collider2, true);

		public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore) {
			if (ignore) ignoredPairs.Add(Key(collider1, collider2));
			else ignoredPairs.Remove(Key(collider1, collider2));
		}

		// ---- simulation ----

		// Steps the world when the game steps it itself (autoSimulation off); false otherwise.
		public static bool Simulate(float step) {
			if (autoSimulation) return false;
			Step(step);
			return true;
		}

		private sealed class Contact {
			public Collider2D a, b;
			public Vector2 point, normal; // normal points from b towards a

			public bool trigger => a.isTrigger || b.isTrigger;
		}

		private static long Key(Collider2D x, Collider2D y) {
			long i = x.GetHashCode(), j = y.GetHashCode();
			return i < j ? (i << 32) | j : (j << 32) | i;
		}

		private static Rigidbody2D BodyOf(Collider2D c) {
			for (Transform t = c.transform; t != null; t = t.parentTransform) {
				Rigidbody2D body = t.owner.GetComponent<Rigidbody2D>();
				if (body != null) return body;
			}
			return null;
		}

		private static List<Collider2D> Live() {
			colliders.RemoveAll(dead => dead.destroyed);
			return colliders.FindAll(c => c.enabled && c.gameObject.activeInHierarchy);
		}

		// The contact of two colliders whose bounds overlap and whose layers and pair collide; null otherwise.
		private static Contact Touch(Collider2D a, Collider2D b) {
			if (GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer) || ignoredPairs.Contains(Key(a, b))) return null;
			Bounds p = a.bounds, q = b.bounds;
			float left = Math.Max(p.min.x, q.min.x), right = Math.Min(p.max.x, q.max.x);
			float bottom = Math.Max(p.min.y, q.min.y), top = Math.Min(p.max.y, q.max.y);
			if (left >= right || bottom >= top) return null;
			Vector2 normal = right - left < top - bottom ? new Vector2(Math.Sign(p.center.x - q.center.x), 0f) : new Vector2(0f, Math.Sign(p.center.y - q.center.y));
			return new Contact { a = a, b = b, point = new Vector2((left + right) / 2f, (bottom + top) / 2f), normal = normal };
		}

		// The contacts of the body's colliders with colliders of other bodies or of none: solid with solid only, or
		// with triggers too.
		private static List<Contact> Contacts(Rigidbody2D body, List<Collider2D> live, Rigidbody2D[] owners, bool solidOnly) {
			List<Contact> result = new List<Contact>();
			for (int i = 0; i < live.Count; i++) {
				if (live[i].isTrigger && solidOnly || !ReferenceEquals(owners[i], body)) continue;
				for (int j = 0; j < live.Count; j++) {
					if (live[j].isTrigger && solidOnly || ReferenceEquals(owners[j], body)) continue;
					Contact c = Touch(live[i], live[j]);
					if (c != null) result.Add(c);
				}
			}
			return result;
		}

		internal static void Step(float dt) {
			bodies.RemoveAll(dead => dead.destroyed);
			List<Collider2D> live = Live();
			Rigidbody2D[] owners = live.ConvertAll(BodyOf).ToArray();
			Dictionary<long, Contact> now = new Dictionary<long, Contact>();
			foreach (Rigidbody2D body in bodies.ToArray()) {
				Vector2 v = body.velocity;
				if (!body.gameObject.activeInHierarchy || (v.x == 0f && v.y == 0f)) continue;
				bool sweep = body.collisionDetectionMode == CollisionDetectionMode2D.Continuous;
				List<Contact> before = Contacts(body, live, owners, !sweep);
				if (sweep) before.ForEach(c => now[Key(c.a, c.b)] = c);
				Vector3 from = body.transform.position, move = v * dt;
				int parts = 1;
				if (sweep) {
					float smallest = float.MaxValue;
					for (int i = 0; i < live.Count; i++) {
						if (ReferenceEquals(owners[i], body)) smallest = Math.Min(smallest, Math.Min(live[i].bounds.size.x, live[i].bounds.size.y));
					}
					if (smallest > 0f && smallest < float.MaxValue) parts = Math.Max(1, (int)Math.Ceiling(move.magnitude / smallest));
				}
				for (int part = 1; part <= parts; part++) {
					Vector3 at = body.transform.position;
					body.transform.position = from + move * part / parts;
					bool blocked = false, touched = false;
					foreach (Contact c in Contacts(body, live, owners, !sweep)) {
						if (before.Exists(o => o.a == c.a && o.b == c.b)) continue;
						blocked |= !c.trigger;
						touched = true;
						now[Key(c.a, c.b)] = c;
					}
					if (blocked) body.transform.position = at;
					if (touched) break;
				}
			}
			for (int i = 0; i < live.Count; i++) {
				for (int j = i + 1; j < live.Count; j++) {
					if (ReferenceEquals(owners[i], owners[j])) continue;
					Contact c = Touch(live[i], live[j]);
					if (c != null) now[Key(c.a, c.b)] = c;
				}
			}
			Dictionary<long, Contact> previous = touching;
			touching = now;
			foreach (KeyValuePair<long, Contact> pair in previous) {
				Contact c = pair.Value;
				if (!now.ContainsKey(pair.Key) && !c.a.destroyed && !c.b.destroyed) Send(c, c.trigger ? "OnTriggerExit2D" : "OnCollisionExit2D");
			}
			foreach (KeyValuePair<long, Contact> pair in now) {
				bool stays = previous.ContainsKey(pair.Key);
				if (pair.Value.trigger) Send(pair.Value, stays ? "OnTriggerStay2D" : "OnTriggerEnter2D");
				else if (!stays) Send(pair.Value, "OnCollisionEnter2D");
			}
		}

		// Each side's scripts get the message: a trigger message with the other collider, a collision one with the
		// other collider and the contact as seen from that side.
		private static void Send(Contact c, string message) {
			if (c.trigger) {
				Messages.SendToObject(c.a.gameObject, message, c.b);
				Messages.SendToObject(c.b.gameObject, message, c.a);
				return;
			}
			Messages.SendToObject(c.a.gameObject, message, new Collision2D { collider = c.b, contacts = new[] { new ContactPoint2D { point = c.point, normal = c.normal } } });
			Messages.SendToObject(c.b.gameObject, message, new Collision2D { collider = c.a, contacts = new[] { new ContactPoint2D { point = c.point, normal = -c.normal } } });
		}

		// ---- queries ----

		private static IEnumerable<Collider2D> Candidates(int layerMask) => Live().FindAll(c => (layerMask & (1 << c.gameObject.layer)) != 0);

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
