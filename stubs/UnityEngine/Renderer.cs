// Stand-in for the Unity engine (UnityEngine): renderers (sprite, mesh, line, particle) and the particle system,
// light and curve values they use. They hold their values; nothing is drawn.
namespace UnityEngine {
	public class Renderer : Component {
		private Material m_Material;

		public bool enabled { get; set; } = true;

		public Material material {
			get {
				if (m_Material == null) m_Material = new Material();
				return m_Material;
			}
			set { m_Material = value; }
		}

		public int sortingLayerID { get; set; }

		public int sortingOrder { get; set; }
	}

	public sealed class SpriteRenderer : Renderer {
		public Sprite sprite { get; set; }

		public Color color { get; set; } = Color.white;

		public bool flipX { get; set; }

		public bool flipY { get; set; }
	}

	public sealed class MeshRenderer : Renderer {
	}

	public sealed class ParticleSystemRenderer : Renderer {
	}

	public sealed class LineRenderer : Renderer {
		private Vector3[] positions = new Vector3[2];

		internal override void OnCloned() => positions = (Vector3[])positions.Clone();

		public float startWidth { get; set; } = 1f;

		public float endWidth { get; set; } = 1f;

		public AnimationCurve widthCurve => new AnimationCurve(new Keyframe(0f, startWidth), new Keyframe(1f, endWidth));

		public void SetPosition(int index, Vector3 position) => positions[index] = position;

		public Vector3 GetPosition(int index) => positions[index];
	}

	public struct Keyframe {
		public Keyframe(float time, float value) {
			this.time = time;
			this.value = value;
		}

		public float time { get; set; }
		public float value { get; set; }
	}

	public class AnimationCurve {
		private readonly Keyframe[] m_Keys;

		public AnimationCurve(params Keyframe[] keys) {
			m_Keys = keys == null ? new Keyframe[0] : (Keyframe[])keys.Clone();
		}

		public int length => m_Keys.Length;

		public Keyframe this[int index] => m_Keys[index];
	}

	// Particles are art: a system only holds whether it plays (from Play, or on being added when playOnAwake).
	public sealed class ParticleSystem : Component {
		private bool playing;
		private bool playOnAwake = true;

		public struct MainModule {
			private readonly ParticleSystem system;

			internal MainModule(ParticleSystem system) {
				this.system = system;
			}

			public bool playOnAwake {
				get { return system.playOnAwake; }
				set { system.playOnAwake = value; }
			}
		}

		internal override void Attached() {
			if (playOnAwake) playing = true;
		}

		public MainModule main => new MainModule(this);

		public void Play() => Play(true);

		/// <summary>
		/// withChildren is ignored; Unity also plays the child systems when it is true.
		/// </summary>
		public void Play(bool withChildren) => playing = true;

		/// <summary>
		/// Spawns nothing and does not start the system; Unity's Emit spawns count particles.
		/// </summary>
		public void Emit(int count) {
		}

		/// <summary>
		/// Stays true once playing, as nothing here stops a system; Unity's turns false when a
		/// stopped system's particles are gone.
		/// </summary>
		public bool IsAlive(bool withChildren) => playing;
	}

	public sealed class Light : Behaviour {
		public Color color { get; set; } = Color.white;

		public float intensity { get; set; } = 1f;

		public float range { get; set; } = 10f;

		public float spotAngle { get; set; } = 30f;

		public Texture cookie { get; set; }

		public float cookieSize { get; set; } = 10f;
	}
}
