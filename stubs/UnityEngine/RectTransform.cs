// Stand-in for the Unity engine (UnityEngine): RectTransform, the Transform of UI elements. Anchors are kept as
// values; the anchored position is the local position (anchors and pivot meet), the rect follows sizeDelta.
namespace UnityEngine {
	public sealed class RectTransform : Transform {
		public enum Axis {
			Horizontal = 0,
			Vertical = 1
		}

		public enum Edge {
			Left = 0,
			Right = 1,
			Top = 2,
			Bottom = 3
		}

		private Vector2 m_SizeDelta = new Vector2(100f, 100f);

		public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);

		public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);

		public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);

		public Vector2 sizeDelta {
			get { return m_SizeDelta; }
			set { m_SizeDelta = value; }
		}

		public Vector2 anchoredPosition {
			get { return localPosition; }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}

		public Vector3 anchoredPosition3D {
			get { return localPosition; }
			set { localPosition = value; }
		}

		public Vector2 offsetMin {
			get { return anchoredPosition - Vector2.Scale(m_SizeDelta, pivot); }
			set {
				Vector2 offset = value - offsetMin;
				m_SizeDelta -= offset;
				anchoredPosition += Vector2.Scale(offset, Vector2.one - pivot);
			}
		}

		public Vector2 offsetMax {
			get { return anchoredPosition + Vector2.Scale(m_SizeDelta, Vector2.one - pivot); }
			set {
				Vector2 offset = value - offsetMax;
				m_SizeDelta += offset;
				anchoredPosition += Vector2.Scale(offset, pivot);
			}
		}

		public Rect rect => new Rect(-pivot.x * m_SizeDelta.x, -pivot.y * m_SizeDelta.y, m_SizeDelta.x, m_SizeDelta.y);

		public void SetSizeWithCurrentAnchors(Axis axis, float size) {
			Vector2 s = m_SizeDelta;
			s[(int)axis] = size;
			m_SizeDelta = s;
		}

		public void GetWorldCorners(Vector3[] fourCornersArray) {
			Rect r = rect;
			fourCornersArray[0] = TransformPoint(new Vector3(r.xMin, r.yMin, 0f));
			fourCornersArray[1] = TransformPoint(new Vector3(r.xMin, r.yMax, 0f));
			fourCornersArray[2] = TransformPoint(new Vector3(r.xMax, r.yMax, 0f));
			fourCornersArray[3] = TransformPoint(new Vector3(r.xMax, r.yMin, 0f));
		}
	}
}
