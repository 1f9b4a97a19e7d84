// Stand-in for the Unity engine (UnityEngine): 2D colliders and Rigidbody2D. Colliders give their world bounds for
// the Physics2D queries; a Rigidbody2D holds its values and is moved by the Physics2D step.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Collider2D : Behaviour {
		public bool isTrigger { get; set; }

		public Vector2 offset { get; set; }

		internal override void Attached() => Physics2D.colliders.Add(this);

		// Local box of the shape (before the offset), in the object's own units.
		internal virtual Rect LocalShape => new Rect(0f, 0f, 0f, 0f);

		/// <summary>
		/// The four corners of the local box are transformed, so a rotated shape gets a larger box
		/// than Unity would give. For example, a circle of radius 0.5 turned 45° gets a half-width
		/// of about 0.707 here instead of 0.5.
		/// </summary>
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
	}

	public sealed class BoxCollider2D : Collider2D {
		public Vector2 size { get; set; } = Vector2.one;

		internal override Rect LocalShape => new Rect(-size.x / 2f, -size.y / 2f, size.x, size.y);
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

	public sealed class Rigidbody2D : Component {
		private float m_Mass = 1f;

		internal override void Attached() => Physics2D.bodies.Add(this);

		public Vector2 velocity { get; set; }

		public float mass {
			get { return m_Mass; }
			set { m_Mass = Math.Max(value, 0.0001f); }
		}

		public float gravityScale { get; set; } = 1f;

		public bool freezeRotation { get; set; }

		public CollisionDetectionMode2D collisionDetectionMode { get; set; }

		public RigidbodyInterpolation2D interpolation { get; set; }

		public Vector2 position {
			get { return transform.position; }
			set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
		}

		public void MovePosition(Vector2 position) => this.position = position;

		/// <summary>
		/// With ForceMode2D.Force, the velocity changes at once by one fixed step's worth, unlike
		/// Unity, which applies the force during the next physics step.
		/// </summary>
		public void AddForce(Vector2 force, ForceMode2D mode) {
			if (mode == ForceMode2D.Impulse) velocity += force / m_Mass;
			else velocity += force / m_Mass * Time.fixedDeltaTime;
		}
	}

	public enum CollisionDetectionMode2D {
		Discrete = 0,
		Continuous = 1
	}

	public enum RigidbodyInterpolation2D {
		None = 0,
		Interpolate = 1,
		Extrapolate = 2
	}

	public enum ForceMode2D {
		Force = 0,
		Impulse = 1
	}
}
