// Stand-in for the Unity engine (UnityEngine.UI): graphics (Image, RawImage, Text). They hold their values; nothing
// is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : UIBehaviour {
		private static readonly Material defaultGraphicMaterial = new Material() { name = "Default UI Material" };
		private Material m_Material;

		public virtual Color color { get; set; } = Color.white;

		public virtual Material material {
			get { return m_Material != null ? m_Material : defaultGraphicMaterial; }
			set { m_Material = value; }
		}

		public virtual bool raycastTarget { get; set; } = true;

		public RectTransform rectTransform => transform as RectTransform;

		public virtual void SetNativeSize() {
		}
	}

	public abstract class MaskableGraphic : Graphic {
	}

	public class Image : MaskableGraphic {
		private float m_FillAmount = 1f;

		public Sprite sprite { get; set; }

		public float fillAmount {
			get { return m_FillAmount; }
			set { m_FillAmount = Mathf.Clamp01(value); }
		}

		public override void SetNativeSize() {
			if (sprite == null || rectTransform == null) return;
			rectTransform.sizeDelta = sprite.rect.size;
		}
	}

	public class RawImage : MaskableGraphic {
		public Texture texture { get; set; }
	}

	public class Text : MaskableGraphic {
		private string m_Text = "";

		public virtual string text {
			get { return m_Text; }
			set { m_Text = value ?? ""; }
		}
	}
}
