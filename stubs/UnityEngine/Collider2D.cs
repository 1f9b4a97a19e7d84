// Stand-in for the Unity engine (UnityEngine): 2D colliders and Rigidbody2D. Colliders give their world bounds for
// the Physics2D queries; a Rigidbody2D holds its values and is moved by the Physics2D step.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Collider2D : Behaviour {
		public bool isTrigger { get; set; }

		public Vector2 offset { get; set; }

		public bool usedByEffector { get; set; }

		public float density { get; set; } = 1f;

		public Rigidbody2D attachedRigidbody => owner == null ? null : GetComponentInParent<Rigidbody2D>();

		internal override void Attached() => Physics2D.colliders.Add(this);

		// Local box of the shape (before the offset), in the object's own units.
		internal virtual Rect LocalShape => new Rect(0f, 0f, 0f, 0f);

		public Bounds bounds {
			get {
				Rect r = LocalShape;
				Vector2 o = offset;
				Transform t = transform;
				Vector3 first = t.TransformPoint(new Vector3(r.xMin + o.x, r.yMin + o.y, 0f));
				Bounds b = new Bounds(first, Vector3.zero);
				b.Encapsulate(t.TransformPoint(new Vector3(r.xMax + o.x, r.yMin + o.y, 0f)));
				b.Encapsulate(t.TransformPoint(new Vector3(r.xMin + o.x, r.yMax + o.y, 0f)));
				b.Encapsulate(t.TransformPoint(new Vector3(r.xMax + o.x, r.yMax + o.y, 0f)));
				return b;
			}
		}

		public bool OverlapPoint(Vector2 point) {
			Bounds b = bounds;
			return point.x >= b.min.x && point.x <= b.max.x && point.y >= b.min.y && point.y <= b.max.y;
		}

		public bool IsTouching(Collider2D collider) {
			if (collider == null) return false;
			Bounds a = bounds, b = collider.bounds;
			return a.min.x <= b.max.x && a.max.x >= b.min.x && a.min.y <= b.max.y && a.max.y >= b.min.y;
		}
	}

	public sealed class BoxCollider2D : Collider2D {
		public Vector2 size { get; set; } = Vector2.one;

		public float edgeRadius { get; set; }

		internal override Rect LocalShape => new Rect(-size.x / 2f - edgeRadius, -size.y / 2f - edgeRadius, size.x + edgeRadius * 2f, size.y + edgeRadius * 2f);
	}

	public sealed class CircleCollider2D : Collider2D {
		public float radius { get; set; } = 0.5f;

		internal override Rect LocalShape => new Rect(-radius, -radius, radius * 2f, radius * 2f);
	}

	public sealed class CapsuleCollider2D : Collider2D {
		public Vector2 size { get; set; } = new Vector2(0.5f, 1f);

		public CapsuleDirection2D direction { get; set; } = CapsuleDirection2D.Vertical;

		internal override Rect LocalShape => new Rect(-size.x / 2f, -size.y / 2f, size.x, size.y);
	}

	public enum CapsuleDirection2D {
		Vertical = 0,
		Horizontal = 1
	}

	public sealed class PolygonCollider2D : Collider2D {
		private List<Vector2[]> paths = new List<Vector2[]> {
			new[] { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) }
		};

		internal override void OnCloned() => paths = new List<Vector2[]>(paths);

		public int pathCount {
			get { return paths.Count; }
			set {
				while (paths.Count < value) paths.Add(new Vector2[0]);
				if (paths.Count > value) paths.RemoveRange(value, paths.Count - value);
			}
		}

		public Vector2[] points {
			get { return paths.Count > 0 ? (Vector2[])paths[0].Clone() : new Vector2[0]; }
			set {
				pathCount = 1;
				paths[0] = (Vector2[])value.Clone();
			}
		}

		public Vector2[] GetPath(int index) => (Vector2[])paths[index].Clone();

		public void SetPath(int index, Vector2[] points) {
			if (index >= paths.Count) pathCount = index + 1;
			paths[index] = (Vector2[])points.Clone();
		}

		public int GetTotalPointCount() {
			int n = 0;
			foreach (Vector2[] p in paths) n += p.Length;
			return n;
		}

		internal override Rect LocalShape {
			get {
				bool any = false;
				Vector2 min = Vector2.zero, max = Vector2.zero;
				foreach (Vector2[] path in paths) {
					foreach (Vector2 p in path) {
						if (!any) {
							min = max = p;
							any = true;
						} else {
							min = Vector2.Min(min, p);
							max = Vector2.Max(max, p);
						}
					}
				}
				return Rect.MinMaxRect(min.x, min.y, max.x, max.y);
			}
		}
	}

	public sealed class EdgeCollider2D : Collider2D {
		public Vector2[] points { get; set; } = { new Vector2(-0.5f, 0f), new Vector2(0.5f, 0f) };

		internal override Rect LocalShape {
			get {
				Vector2 min = points[0], max = points[0];
				foreach (Vector2 p in points) {
					min = Vector2.Min(min, p);
					max = Vector2.Max(max, p);
				}
				return Rect.MinMaxRect(min.x, min.y, max.x, max.y);
			}
		}
	}

	public sealed class Rigidbody2D : Component {
		private float m_Mass = 1f;

		internal override void Attached() => Physics2D.bodies.Add(this);

		public Vector2 velocity { get; set; }

		public float angularVelocity { get; set; }

		public float mass {
			get { return m_Mass; }
			set { m_Mass = Math.Max(value, 0.0001f); }
		}

		public float gravityScale { get; set; } = 1f;

		public float drag { get; set; }

		public float angularDrag { get; set; } = 0.05f;

		public bool isKinematic {
			get { return bodyType == RigidbodyType2D.Kinematic; }
			set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
		}

		public RigidbodyType2D bodyType { get; set; } = RigidbodyType2D.Dynamic;

		public bool simulated { get; set; } = true;

		public bool freezeRotation { get; set; }

		public RigidbodyConstraints2D constraints { get; set; }

		public CollisionDetectionMode2D collisionDetectionMode { get; set; }

		public RigidbodyInterpolation2D interpolation { get; set; }

		public RigidbodySleepMode2D sleepMode { get; set; } = RigidbodySleepMode2D.StartAwake;

		public Vector2 position {
			get { return transform.position; }
			set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
		}

		public float rotation {
			get { return transform.eulerAngles.z; }
			set { transform.rotation = Quaternion.Euler(0f, 0f, value); }
		}

		public void MovePosition(Vector2 position) => this.position = position;

		public void MoveRotation(float angle) => rotation = angle;

		public void AddForce(Vector2 force) => AddForce(force, ForceMode2D.Force);

		public void AddForce(Vector2 force, ForceMode2D mode) {
			if (bodyType != RigidbodyType2D.Dynamic) return;
			if (mode == ForceMode2D.Impulse) velocity += force / m_Mass;
			else velocity += force / m_Mass * Time.fixedDeltaTime;
		}

		public void AddTorque(float torque) => AddTorque(torque, ForceMode2D.Force);

		public void AddTorque(float torque, ForceMode2D mode) {
			if (bodyType != RigidbodyType2D.Dynamic) return;
			angularVelocity += mode == ForceMode2D.Impulse ? torque / m_Mass : torque / m_Mass * Time.fixedDeltaTime;
		}

		public bool IsSleeping() => false;

		public bool IsAwake() => true;

		public void Sleep() {
		}

		public void WakeUp() {
		}
	}

	public enum RigidbodyType2D {
		Dynamic = 0,
		Kinematic = 1,
		Static = 2
	}

	[Flags]
	public enum RigidbodyConstraints2D {
		None = 0,
		FreezePositionX = 1,
		FreezePositionY = 2,
		FreezeRotation = 4,
		FreezePosition = 3,
		FreezeAll = 7
	}

	public enum CollisionDetectionMode2D {
		None = 0,
		Discrete = 0,
		Continuous = 1
	}

	public enum RigidbodyInterpolation2D {
		None = 0,
		Interpolate = 1,
		Extrapolate = 2
	}

	public enum RigidbodySleepMode2D {
		NeverSleep = 0,
		StartAwake = 1,
		StartAsleep = 2
	}

	public enum ForceMode2D {
		Force = 0,
		Impulse = 1
	}
}
