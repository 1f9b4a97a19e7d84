// Stand-in for the Unity engine (UnityEngine): renderers (sprite, mesh, line, particle) and the particle system,
// light and curve values they use. They hold their values; nothing is drawn.
using System;

namespace UnityEngine {
	public class Renderer : Component {
		private Material m_Material;

		public bool enabled { get; set; } = true;

		public Material material {
			get {
				if (m_Material == null) m_Material = new Material((Shader)null);
				return m_Material;
			}
			set { m_Material = value; }
		}

		public Material sharedMaterial {
			get { return material; }
			set { m_Material = value; }
		}

		public Material[] materials {
			get { return new[] { material }; }
			set { m_Material = value != null && value.Length > 0 ? value[0] : null; }
		}

		public int sortingLayerID { get; set; }

		public string sortingLayerName {
			get { return SortingLayer.IDToName(sortingLayerID) ?? "Default"; }
			set { sortingLayerID = SortingLayer.NameToID(value); }
		}

		public int sortingOrder { get; set; }

		public bool isVisible => enabled && gameObject.activeInHierarchy;

		public Bounds bounds => new Bounds(transform.position, Vector3.zero);
	}

	public sealed class SpriteRenderer : Renderer {
		public Sprite sprite { get; set; }

		public Color color { get; set; } = Color.white;

		public bool flipX { get; set; }

		public bool flipY { get; set; }

		public Vector2 size { get; set; } = Vector2.one;
	}

	public sealed class MeshRenderer : Renderer {
	}

	public sealed class ParticleSystemRenderer : Renderer {
	}

	public sealed class LineRenderer : Renderer {
		private Vector3[] positions = new Vector3[2];

		internal override void OnCloned() => positions = (Vector3[])positions.Clone();

		public int positionCount {
			get { return positions.Length; }
			set { Array.Resize(ref positions, Math.Max(0, value)); }
		}

		public float startWidth {
			get { return widthCurve.length > 0 ? widthCurve[0].value : 1f; }
			set { SetWidthKey(0, value); }
		}

		public float endWidth {
			get { return widthCurve.length > 0 ? widthCurve[widthCurve.length - 1].value : 1f; }
			set { SetWidthKey(1, value); }
		}

		private void SetWidthKey(int end, float value) {
			float start = end == 0 ? value : startWidth;
			float stop = end == 1 ? value : endWidth;
			widthCurve = new AnimationCurve(new Keyframe(0f, start), new Keyframe(1f, stop));
		}

		public AnimationCurve widthCurve { get; set; } = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 1f));

		public float widthMultiplier { get; set; } = 1f;

		public Color startColor { get; set; } = Color.white;

		public Color endColor { get; set; } = Color.white;

		public bool useWorldSpace { get; set; } = true;

		public void SetPosition(int index, Vector3 position) => positions[index] = position;

		public Vector3 GetPosition(int index) => positions[index];

		public void SetPositions(Vector3[] newPositions) => positions = (Vector3[])newPositions.Clone();
	}

	public struct Keyframe {
		public Keyframe(float time, float value) {
			this.time = time;
			this.value = value;
			inTangent = 0f;
			outTangent = 0f;
		}

		public float time { get; set; }
		public float value { get; set; }
		public float inTangent { get; set; }
		public float outTangent { get; set; }
	}

	public class AnimationCurve {
		private Keyframe[] m_Keys;

		public AnimationCurve(params Keyframe[] keys) {
			m_Keys = keys == null ? new Keyframe[0] : (Keyframe[])keys.Clone();
		}

		public Keyframe[] keys {
			get { return (Keyframe[])m_Keys.Clone(); }
			set { m_Keys = (Keyframe[])value.Clone(); }
		}

		public int length => m_Keys.Length;

		public Keyframe this[int index] => m_Keys[index];

		// Linear between keys (tangents are not used).
		public float Evaluate(float time) {
			if (m_Keys.Length == 0) return 0f;
			if (time <= m_Keys[0].time) return m_Keys[0].value;
			for (int i = 1; i < m_Keys.Length; i++) {
				if (time <= m_Keys[i].time) {
					Keyframe a = m_Keys[i - 1], b = m_Keys[i];
					float span = b.time - a.time;
					return span <= 0f ? b.value : Mathf.Lerp(a.value, b.value, (time - a.time) / span);
				}
			}
			return m_Keys[m_Keys.Length - 1].value;
		}

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd) {
			return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
		}
	}

	public sealed class ParticleSystem : Component {
		private bool playing;
		private float playTime;
		private MainSettings settings = new MainSettings();

		internal class MainSettings {
			public bool playOnAwake = true;
			public bool loop = true;
			public float duration = 5f;
			public float simulationSpeed = 1f;
			public int maxParticles = 1000;

			public object MemberwiseCopy() => MemberwiseClone();
		}

		public struct MainModule {
			private readonly ParticleSystem system;

			internal MainModule(ParticleSystem system) {
				this.system = system;
			}

			public bool playOnAwake {
				get { return system.settings.playOnAwake; }
				set { system.settings.playOnAwake = value; }
			}

			public bool loop {
				get { return system.settings.loop; }
				set { system.settings.loop = value; }
			}

			public float duration {
				get { return system.settings.duration; }
				set { system.settings.duration = value; }
			}

			public float simulationSpeed {
				get { return system.settings.simulationSpeed; }
				set { system.settings.simulationSpeed = value; }
			}

			public int maxParticles {
				get { return system.settings.maxParticles; }
				set { system.settings.maxParticles = value; }
			}
		}

		internal override void OnCloned() => settings = (MainSettings)settings.MemberwiseCopy();

		internal override void Attached() {
			if (settings.playOnAwake) Play();
		}

		public MainModule main => new MainModule(this);

		public bool isPlaying => playing && (settings.loop || Time.time - playTime < settings.duration);

		public bool isStopped => !isPlaying;

		public int particleCount => 0;

		public void Play() => Play(true);

		public void Play(bool withChildren) {
			playing = true;
			playTime = Time.time;
		}

		public void Stop() => Stop(true);

		public void Stop(bool withChildren) => playing = false;

		public void Pause() => playing = false;

		public void Clear() {
		}

		public void Emit(int count) {
		}

		public bool IsAlive() => IsAlive(true);

		public bool IsAlive(bool withChildren) => isPlaying;
	}

	public sealed class Light : Behaviour {
		public Color color { get; set; } = Color.white;

		public float intensity { get; set; } = 1f;

		public float range { get; set; } = 10f;

		public float spotAngle { get; set; } = 30f;

		public Texture cookie { get; set; }

		public float cookieSize { get; set; } = 10f;

		public LightType type { get; set; } = LightType.Point;
	}

	public enum LightType {
		Spot = 0,
		Directional = 1,
		Point = 2,
		Area = 3
	}
}
