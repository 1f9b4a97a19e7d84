// Stand-in for the Unity engine (UnityEngine): LayerMask and the layer names, read from the project's settings
// (ProjectSettings/TagManager.asset beside the Assets folder: its "layers" list, one entry a layer).
using System.IO;

namespace UnityEngine {
	public struct LayerMask {
		private static string loadedFrom;
		private static string[] names = new string[32];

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
			string[] layers = Names();
			for (int i = 0; i < 32; i++) {
				if (layers[i] == layerName) return i;
			}
			return -1;
		}

		private static string[] Names() {
			string file = Path.Combine(Application.dataPath, "..", "ProjectSettings", "TagManager.asset");
			if (file == loadedFrom) return names;
			string[] read = new string[32];
			int index = -1;
			foreach (string line in File.ReadAllLines(file)) {
				string entry = line.Trim();
				if (entry == "layers:") index = 0;
				else if (index >= 0 && index < 32 && entry.StartsWith("-")) read[index++] = entry.Substring(1).Trim();
			}
			names = read;
			loadedFrom = file;
			return names;
		}
	}
}
