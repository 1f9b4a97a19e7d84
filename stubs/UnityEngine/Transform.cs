// Stand-in for the Unity engine (UnityEngine): Transform, the position, rotation and scale of a GameObject
// in a parent/child hierarchy (world values composed from the local ones).
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Transform : Component {
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		private Vector3 m_LocalPosition = Vector3.zero;
		private Quaternion m_LocalRotation = Quaternion.identity;
		private Vector3 m_LocalScale = Vector3.one;

		protected internal Transform() {
		}

		internal void CopyLocalFrom(Transform other) {
			m_LocalPosition = other.m_LocalPosition;
			m_LocalRotation = other.m_LocalRotation;
			m_LocalScale = other.m_LocalScale;
		}

		internal void ResetHierarchyLinks() {
			parentTransform = null;
			children = new List<Transform>();
		}

		public Vector3 localPosition {
			get { return m_LocalPosition; }
			set { m_LocalPosition = value; }
		}

		public Quaternion localRotation {
			get { return m_LocalRotation; }
			set { m_LocalRotation = value; }
		}

		public Vector3 localScale {
			get { return m_LocalScale; }
			set { m_LocalScale = value; }
		}

		public Vector3 position {
			get { return parentTransform == null ? m_LocalPosition : parentTransform.TransformPoint(m_LocalPosition); }
			set { m_LocalPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation {
			get { return parentTransform == null ? m_LocalRotation : parentTransform.rotation * m_LocalRotation; }
			set { m_LocalRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		/// <summary>
		/// Multiplies the local scales axis by axis and ignores rotation; Unity derives lossyScale
		/// from the world matrix, so the two differ when a rotated child sits under a non-uniformly
		/// scaled parent.
		/// </summary>
		public Vector3 lossyScale => parentTransform == null ? m_LocalScale : Vector3.Scale(parentTransform.lossyScale, m_LocalScale);

		public Transform parent => parentTransform;

		public Transform root {
			get {
				Transform t = this;
				while (t.parentTransform != null) t = t.parentTransform;
				return t;
			}
		}

		public int childCount => children.Count;

		public void SetParent(Transform p) => SetParent(p, true);

		public void SetParent(Transform parent, bool worldPositionStays) {
			if (parent == parentTransform) return;
			for (Transform t = parent; t != null; t = t.parentTransform) {
				if (t == this) return;
			}
			Vector3 worldPos = position;
			Quaternion worldRot = rotation;
			Vector3 worldScale = lossyScale;
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = parent;
			if (parent != null) parent.children.Add(this);
			if (worldPositionStays) {
				position = worldPos;
				rotation = worldRot;
				Vector3 ps = parent == null ? Vector3.one : parent.lossyScale;
				m_LocalScale = new Vector3(Div(worldScale.x, ps.x), Div(worldScale.y, ps.y), Div(worldScale.z, ps.z));
			}
			Engine.RefreshHierarchy(owner);
		}

		private static float Div(float a, float b) => b == 0f ? a : a / b;

		public Transform GetChild(int index) {
			if (index < 0 || index >= children.Count) throw new UnityException("Transform child out of bounds");
			return children[index];
		}

		public Transform Find(string n) {
			Transform current = this;
			foreach (string part in n.Split('/')) {
				if (part.Length == 0) continue;
				Transform next = null;
				foreach (Transform c in current.children) {
					if (c.owner.name == part) {
						next = c;
						break;
					}
				}
				if (next == null) return null;
				current = next;
			}
			return current;
		}

		public void SetAsFirstSibling() => SetSiblingIndex(0);

		public void SetAsLastSibling() {
			// Roots are left alone here too, unlike Unity, which moves a root object to the end of
			// its scene's roots.
			if (parentTransform == null) return;
			SetSiblingIndex(parentTransform.children.Count - 1);
		}

		public void SetSiblingIndex(int index) {
			// A root object keeps its place in this stub; Unity reorders root objects within their
			// scene.
			if (parentTransform == null) return;
			List<Transform> list = parentTransform.children;
			list.Remove(this);
			list.Insert(Mathf.Clamp(index, 0, list.Count), this);
		}

		public Vector3 TransformPoint(Vector3 position) {
			Vector3 p = Vector3.Scale(m_LocalScale, position);
			p = m_LocalRotation * p + m_LocalPosition;
			return parentTransform == null ? p : parentTransform.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 position) {
			Vector3 p = parentTransform == null ? position : parentTransform.InverseTransformPoint(position);
			p = Quaternion.Inverse(m_LocalRotation) * (p - m_LocalPosition);
			return new Vector3(Div(p.x, m_LocalScale.x), Div(p.y, m_LocalScale.y), Div(p.z, m_LocalScale.z));
		}
	}

	public class UnityException : SystemException {
		public UnityException() {
		}

		public UnityException(string message) : base(message) {
		}
	}
}
