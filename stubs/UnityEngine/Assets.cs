// Stand-in for the Unity engine (UnityEngine): asset types (textures, sprites, materials, shaders, audio clips,
// animator controllers). Assets are art: they hold their values, nothing is drawn or heard.
using System;

namespace UnityEngine {
	public class Texture : Object {
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public TextureWrapMode wrapMode { get; set; } = TextureWrapMode.Repeat;
	}

	public sealed class Texture2D : Texture {
		private Color[] pixels;
		private readonly int texWidth;
		private readonly int texHeight;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) {
		}

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) {
			texWidth = width;
			texHeight = height;
			format = textureFormat;
			pixels = new Color[Math.Max(0, width * height)];
		}

		public TextureFormat format { get; }

		public override int width {
			get { return texWidth; }
			set { }
		}

		public override int height {
			get { return texHeight; }
			set { }
		}

		internal void CopyPixelsFrom(Texture2D other) => pixels = (Color[])other.pixels.Clone();

		public Color GetPixel(int x, int y) {
			if (texWidth == 0 || texHeight == 0) return Color.clear;
			x = Mathf.Clamp(x, 0, texWidth - 1);
			y = Mathf.Clamp(y, 0, texHeight - 1);
			return pixels[y * texWidth + x];
		}

		public void SetPixel(int x, int y, Color color) {
			if (x < 0 || y < 0 || x >= texWidth || y >= texHeight) return;
			pixels[y * texWidth + x] = color;
		}

		public Color[] GetPixels() => (Color[])pixels.Clone();

		public void SetPixels(Color[] colors) {
			Array.Copy(colors, pixels, Math.Min(colors.Length, pixels.Length));
		}

		public Color32[] GetPixels32() {
			Color32[] result = new Color32[pixels.Length];
			for (int i = 0; i < pixels.Length; i++) result[i] = pixels[i];
			return result;
		}

		public void SetPixels32(Color32[] colors) {
			for (int i = 0; i < Math.Min(colors.Length, pixels.Length); i++) pixels[i] = colors[i];
		}

		public void SetPixels32(int x, int y, int blockWidth, int blockHeight, Color32[] colors) {
			for (int j = 0; j < blockHeight; j++) {
				for (int i = 0; i < blockWidth; i++) {
					int k = j * blockWidth + i;
					if (k < colors.Length) SetPixel(x + i, y + j, colors[k]);
				}
			}
		}

		public void Apply() {
		}

		public void Apply(bool updateMipmaps) {
		}

		public void Apply(bool updateMipmaps, bool makeNoLongerReadable) {
		}
	}

	public enum TextureFormat {
		Alpha8 = 1,
		ARGB4444 = 2,
		RGB24 = 3,
		RGBA32 = 4,
		ARGB32 = 5,
		RGB565 = 7,
		R16 = 9,
		DXT1 = 10,
		DXT5 = 12,
		RGBA4444 = 13,
		BGRA32 = 14
	}

	public enum FilterMode {
		Point = 0,
		Bilinear = 1,
		Trilinear = 2
	}

	public enum TextureWrapMode {
		Repeat = 0,
		Clamp = 1,
		Mirror = 2,
		MirrorOnce = 3
	}

	public sealed class Sprite : Object {
		internal Sprite() {
		}

		public Rect rect { get; private set; }
		public Texture2D texture { get; private set; }
		public Vector2 pivot { get; private set; }
		public float pixelsPerUnit { get; private set; } = 100f;
		public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f));
		public Rect textureRect => rect;

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f);

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) {
			Sprite s = new Sprite();
			s.texture = texture;
			s.rect = rect;
			s.pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
			s.pixelsPerUnit = pixelsPerUnit;
			return s;
		}

		internal static Sprite Blank(string name) {
			Texture2D t = new Texture2D(1, 1) { name = name };
			Sprite s = Create(t, new Rect(0f, 0f, 1f, 1f), new Vector2(0.5f, 0.5f));
			s.name = name;
			return s;
		}
	}

	public class Shader : Object {
		public static Shader Find(string name) => new Shader { name = name };
	}

	public class Material : Object {
		private readonly System.Collections.Generic.Dictionary<string, float> floats = new System.Collections.Generic.Dictionary<string, float>();
		private readonly System.Collections.Generic.Dictionary<string, Color> colors = new System.Collections.Generic.Dictionary<string, Color>();
		private readonly System.Collections.Generic.Dictionary<string, Texture> textures = new System.Collections.Generic.Dictionary<string, Texture>();

		public Material(Shader shader) {
			this.shader = shader;
		}

		public Material(Material source) {
			shader = source.shader;
			color = source.color;
			mainTexture = source.mainTexture;
			name = source.name;
			floats = new System.Collections.Generic.Dictionary<string, float>(source.floats);
			colors = new System.Collections.Generic.Dictionary<string, Color>(source.colors);
			textures = new System.Collections.Generic.Dictionary<string, Texture>(source.textures);
		}

		internal Material() {
		}

		public Shader shader { get; set; }
		public Color color { get; set; } = Color.white;
		public Texture mainTexture { get; set; }

		public void SetTexture(string name, Texture value) {
			if (name == "_MainTex") mainTexture = value;
			else textures[name] = value;
		}

		public void SetFloat(string name, float value) => floats[name] = value;

		public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0f;

		public void SetColor(string name, Color value) {
			if (name == "_Color") color = value;
			else colors[name] = value;
		}

		public Color GetColor(string name) {
			if (name == "_Color") return color;
			return colors.TryGetValue(name, out Color v) ? v : Color.clear;
		}

		public bool HasProperty(string name) => name == "_Color" || floats.ContainsKey(name) || colors.ContainsKey(name);
	}

	public sealed class AudioClip : Object {
		internal AudioClip() {
		}

		public float length => 0f;
		public int samples => 0;
		public int channels => 1;
		public int frequency => 44100;
	}

	public class AnimationClip : Object {
		public float length { get; internal set; }
		public float frameRate { get; set; } = 60f;
	}

	public class RuntimeAnimatorController : Object {
		public AnimationClip[] animationClips { get; internal set; } = new AnimationClip[0];
	}
}
