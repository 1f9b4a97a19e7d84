// Stand-in for the Unity engine (UnityEngine): LayerMask and the layer names (Unity's built-in ones plus those the
// host registers through EngineHost.RegisterLayer).
namespace UnityEngine {
	public struct LayerMask {
		private static readonly string[] names = new string[32];

		static LayerMask() {
			names[0] = "Default";
			names[1] = "TransparentFX";
			names[2] = "Ignore Raycast";
			names[4] = "Water";
			names[5] = "UI";
		}

		private int m_Mask;

		public int value {
			get { return m_Mask; }
			set { m_Mask = value; }
		}

		public static implicit operator int(LayerMask mask) => mask.m_Mask;

		public static implicit operator LayerMask(int intVal) {
			LayerMask mask;
			mask.m_Mask = intVal;
			return mask;
		}

		public static int NameToLayer(string layerName) {
			for (int i = 0; i < 32; i++) {
				if (names[i] == layerName) return i;
			}
			return -1;
		}

		internal static void Register(string name, int index) => names[index] = name;
	}
}
