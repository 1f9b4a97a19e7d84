// Stand-in for the Unity engine (UnityEngine): asset types (textures, sprites, materials, shaders, audio clips,
// animator controllers). Assets are art: they hold their values, nothing is drawn or heard.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Texture : Object {
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
	}

	public sealed class Texture2D : Texture {
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) {
		}

		/// <summary>
		/// The format and mip chain are ignored in this stub, unlike Unity, whose texture keeps
		/// them.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) {
			base.width = width;
			base.height = height;
		}

		// Nothing reads pixels back (nothing is drawn), so they are not kept.
		public void SetPixel(int x, int y, Color color) {
		}

		public void SetPixels32(Color32[] colors) {
		}

		public void SetPixels32(int x, int y, int blockWidth, int blockHeight, Color32[] colors) {
		}

		public void Apply(bool updateMipmaps) {
		}
	}

	public enum TextureFormat {
		RGBA32 = 4,
		ARGB32 = 5
	}

	public enum FilterMode {
		Point = 0,
		Bilinear = 1,
		Trilinear = 2
	}

	public sealed class Sprite : Object {
		private Sprite() {
		}

		public Rect rect { get; private set; }

		/// <summary>
		/// Only the rect is kept here; the texture and pivot are dropped, unlike Unity, whose
		/// sprite keeps both.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) {
			return new Sprite { rect = rect };
		}
	}

	public class Material : Object {
		private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		private readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

		internal Material() {
		}

		public Material(Material source) {
			name = source.name;
			floats = new Dictionary<string, float>(source.floats);
			textures = new Dictionary<string, Texture>(source.textures);
			colors = new Dictionary<string, Color>(source.colors);
		}

		internal override Object CopyAsset() => new Material(this);

		// Unity's color of a material is its "_Color" property.
		public Color color {
			get { return colors.TryGetValue("_Color", out Color c) ? c : Color.white; }
			set { colors["_Color"] = value; }
		}

		public void SetFloat(string name, float value) => floats[name] = value;

		public void SetTexture(string name, Texture value) => textures[name] = value;

		public void SetColor(string name, Color value) => colors[name] = value;
	}

	public sealed class AudioClip : Object {
		private AudioClip() {
		}
	}

	public class AnimationClip : Object {
		public float length { get; internal set; }
	}

	public class RuntimeAnimatorController : Object {
		public AnimationClip[] animationClips { get; internal set; } = new AnimationClip[0];
	}
}
