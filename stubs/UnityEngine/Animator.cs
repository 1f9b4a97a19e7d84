// Stand-in for the Unity engine (UnityEngine): Animator. Controllers are art, so the animator keeps the values it
// is given; the played state's normalized time runs with the clock (a state lasts one second) so callers waiting for
// an animation to end see it end.
using System.Collections.Generic;

namespace UnityEngine {
	public class Animator : Behaviour {
		private Dictionary<int, float> floats = new Dictionary<int, float>();
		private Dictionary<int, int> ints = new Dictionary<int, int>();
		private Dictionary<int, bool> bools = new Dictionary<int, bool>();
		private int stateHash;
		private float stateStartTime;
		private float stateStartNormalized;

		internal override void OnCloned() {
			floats = new Dictionary<int, float>(floats);
			ints = new Dictionary<int, int>(ints);
			bools = new Dictionary<int, bool>(bools);
		}

		public RuntimeAnimatorController runtimeAnimatorController { get; set; }

		public float speed { get; set; } = 1f;

		public bool applyRootMotion { get; set; }

		public AnimatorCullingMode cullingMode { get; set; }

		public AnimatorUpdateMode updateMode { get; set; }

		public AnimatorControllerParameter[] parameters => new AnimatorControllerParameter[0];

		public int parameterCount => 0;

		public int layerCount => 1;

		public static int StringToHash(string name) {
			// A fixed 32-bit FNV-1a hash: equal names give equal ids across runs.
			unchecked {
				uint h = 2166136261;
				foreach (char c in name) {
					h ^= c;
					h *= 16777619;
				}
				return (int)h;
			}
		}

		public void SetBool(string name, bool value) => bools[StringToHash(name)] = value;
		public void SetBool(int id, bool value) => bools[id] = value;
		public bool GetBool(string name) => GetBool(StringToHash(name));
		public bool GetBool(int id) => bools.TryGetValue(id, out bool v) && v;
		public void SetFloat(string name, float value) => floats[StringToHash(name)] = value;
		public void SetFloat(int id, float value) => floats[id] = value;
		public float GetFloat(string name) => GetFloat(StringToHash(name));
		public float GetFloat(int id) => floats.TryGetValue(id, out float v) ? v : 0f;
		public void SetInteger(string name, int value) => ints[StringToHash(name)] = value;
		public void SetInteger(int id, int value) => ints[id] = value;
		public int GetInteger(string name) => GetInteger(StringToHash(name));
		public int GetInteger(int id) => ints.TryGetValue(id, out int v) ? v : 0;
		public void SetTrigger(string name) => bools[StringToHash(name)] = true;
		public void SetTrigger(int id) => bools[id] = true;
		public void ResetTrigger(string name) => bools[StringToHash(name)] = false;
		public void ResetTrigger(int id) => bools[id] = false;

		public bool HasState(int layerIndex, int stateID) => true;

		public void Play(string stateName) => Play(StringToHash(stateName), -1, float.NegativeInfinity);

		public void Play(string stateName, int layer) => Play(StringToHash(stateName), layer, float.NegativeInfinity);

		public void Play(string stateName, int layer, float normalizedTime) => Play(StringToHash(stateName), layer, normalizedTime);

		public void Play(int stateNameHash) => Play(stateNameHash, -1, float.NegativeInfinity);

		public void Play(int stateNameHash, int layer) => Play(stateNameHash, layer, float.NegativeInfinity);

		public void Play(int stateNameHash, int layer, float normalizedTime) {
			if (float.IsNegativeInfinity(normalizedTime) && stateNameHash == stateHash) return;
			stateHash = stateNameHash;
			stateStartTime = Time.time;
			stateStartNormalized = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
		}

		public void Update(float deltaTime) {
		}

		public void Rebind() {
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) {
			float t = stateStartNormalized + (Time.time - stateStartTime) * speed;
			return new AnimatorStateInfo(stateHash, t, 1f);
		}
	}

	public struct AnimatorStateInfo {
		private readonly int m_Hash;
		private readonly float m_NormalizedTime;
		private readonly float m_Length;

		internal AnimatorStateInfo(int hash, float normalizedTime, float length) {
			m_Hash = hash;
			m_NormalizedTime = normalizedTime;
			m_Length = length;
		}

		public int shortNameHash => m_Hash;
		public int fullPathHash => m_Hash;
		public float normalizedTime => m_NormalizedTime;
		public float length => m_Length;
		public float speed => 1f;
		public bool loop => false;
		public bool IsName(string name) => Animator.StringToHash(name) == m_Hash;
	}

	public class AnimatorControllerParameter {
		public string name { get; set; } = "";
		public int nameHash => Animator.StringToHash(name);
		public AnimatorControllerParameterType type { get; set; }
		public float defaultFloat { get; set; }
		public int defaultInt { get; set; }
		public bool defaultBool { get; set; }
	}

	public enum AnimatorControllerParameterType {
		Float = 1,
		Int = 3,
		Bool = 4,
		Trigger = 9
	}

	public enum AnimatorCullingMode {
		AlwaysAnimate = 0,
		CullUpdateTransforms = 1,
		CullCompletely = 2
	}

	public enum AnimatorUpdateMode {
		Normal = 0,
		AnimatePhysics = 1,
		UnscaledTime = 2
	}
}
