// Stand-in for the Unity engine (UnityEngine): Animator. Controllers are art, so parameters drive nothing; the
// played state's normalized time runs with the clock (a state lasts one second), so callers waiting for an
// animation to end see it end.
namespace UnityEngine {
	public class Animator : Behaviour {
		private int stateHash;
		private float stateStartTime;
		private float stateStartNormalized;

		public RuntimeAnimatorController runtimeAnimatorController { get; set; }

		public float speed { get; set; } = 1f;

		public AnimatorControllerParameter[] parameters => new AnimatorControllerParameter[0];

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

		public void SetBool(string name, bool value) {
		}

		// A state is one of the controller's clips, by the hash of its name.
		public bool HasState(int layerIndex, int stateID) {
			return runtimeAnimatorController != null && System.Array.Exists(runtimeAnimatorController.animationClips, clip => StringToHash(clip.name) == stateID);
		}

		public void Play(int stateNameHash, int layer, float normalizedTime) {
			stateHash = stateNameHash;
			stateStartTime = Time.time;
			stateStartNormalized = normalizedTime;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) {
			return new AnimatorStateInfo(stateHash, stateStartNormalized + (Time.time - stateStartTime) * speed, 1f);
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
		public float normalizedTime => m_NormalizedTime;
		public float length => m_Length;
	}

	public class AnimatorControllerParameter {
		public string name { get; set; } = "";
	}
}
