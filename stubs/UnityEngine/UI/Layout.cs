// Stand-in for the Unity engine (UnityEngine.UI): layout and canvas scaling components. They hold their values; no
// layout is computed.
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
	[RequireComponent(typeof(RectTransform))]
	public class LayoutElement : UIBehaviour {
		public float minHeight { get; set; } = -1f;
	}

	[RequireComponent(typeof(RectTransform))]
	public class ContentSizeFitter : UIBehaviour {
	}

	[RequireComponent(typeof(Canvas))]
	public class CanvasScaler : UIBehaviour {
		public float scaleFactor { get; set; } = 1f;
	}
}
