// Stand-in for the Unity engine (UnityEngine): RectTransform, the Transform of UI elements. Anchors meet at the
// pivot: the anchored position is the local position and the rect follows sizeDelta.
namespace UnityEngine {
	public sealed class RectTransform : Transform {
		public enum Axis {
			Horizontal = 0,
			Vertical = 1
		}

		private Vector2 m_SizeDelta = new Vector2(100f, 100f);

		public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);

		public Vector2 sizeDelta {
			get { return m_SizeDelta; }
			set { m_SizeDelta = value; }
		}

		public Vector2 anchoredPosition {
			get { return localPosition; }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}

		public Rect rect => new Rect(-pivot.x * m_SizeDelta.x, -pivot.y * m_SizeDelta.y, m_SizeDelta.x, m_SizeDelta.y);

		public void SetSizeWithCurrentAnchors(Axis axis, float size) {
			Vector2 s = m_SizeDelta;
			s[(int)axis] = size;
			m_SizeDelta = s;
		}
	}
}
