// Stand-in for the Unity engine (UnityEngine.UI): graphics (Image, RawImage, Text). They hold their values; nothing
// is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : UIBehaviour {
		private Material m_Material;

		public static Material defaultGraphicMaterial { get; } = new Material((Shader)null) { name = "Default UI Material" };

		public virtual Color color { get; set; } = Color.white;

		public virtual Material material {
			get { return m_Material != null ? m_Material : defaultMaterial; }
			set { m_Material = value; }
		}

		public virtual Material defaultMaterial => defaultGraphicMaterial;

		public virtual Texture mainTexture => null;

		public virtual bool raycastTarget { get; set; } = true;

		public RectTransform rectTransform => transform as RectTransform;

		public Canvas canvas => GetComponentInParent<Canvas>();

		public virtual void SetNativeSize() {
		}

		public virtual void SetAllDirty() {
		}

		public virtual void SetVerticesDirty() {
		}

		public virtual void SetMaterialDirty() {
		}

		public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha) {
			color = targetColor;
		}

		public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) {
			Color c = color;
			c.a = alpha;
			color = c;
		}
	}

	public abstract class MaskableGraphic : Graphic {
		public bool maskable { get; set; } = true;
	}

	public class Image : MaskableGraphic {
		public enum Type {
			Simple = 0,
			Sliced = 1,
			Tiled = 2,
			Filled = 3
		}

		public enum FillMethod {
			Horizontal = 0,
			Vertical = 1,
			Radial90 = 2,
			Radial180 = 3,
			Radial360 = 4
		}

		private float m_FillAmount = 1f;

		public Sprite sprite { get; set; }

		public Sprite overrideSprite { get; set; }

		public Type type { get; set; } = Type.Simple;

		public FillMethod fillMethod { get; set; } = FillMethod.Radial360;

		public bool preserveAspect { get; set; }

		public float fillAmount {
			get { return m_FillAmount; }
			set { m_FillAmount = Mathf.Clamp01(value); }
		}

		public override Texture mainTexture => sprite != null ? sprite.texture : null;

		public override void SetNativeSize() {
			if (sprite == null || rectTransform == null) return;
			rectTransform.sizeDelta = sprite.rect.size;
		}
	}

	public class RawImage : MaskableGraphic {
		public Texture texture { get; set; }

		public Rect uvRect { get; set; } = new Rect(0f, 0f, 1f, 1f);

		public override Texture mainTexture => texture;

		public override void SetNativeSize() {
			if (texture == null || rectTransform == null) return;
			rectTransform.sizeDelta = new Vector2(texture.width, texture.height);
		}
	}

	public class Text : MaskableGraphic {
		private string m_Text = "";

		public virtual string text {
			get { return m_Text; }
			set { m_Text = value ?? ""; }
		}

		public int fontSize { get; set; } = 14;

		public TextAnchor alignment { get; set; } = TextAnchor.UpperLeft;

		public bool supportRichText { get; set; } = true;
	}
}

namespace UnityEngine {
	public enum TextAnchor {
		UpperLeft = 0,
		UpperCenter = 1,
		UpperRight = 2,
		MiddleLeft = 3,
		MiddleCenter = 4,
		MiddleRight = 5,
		LowerLeft = 6,
		LowerCenter = 7,
		LowerRight = 8
	}
}
