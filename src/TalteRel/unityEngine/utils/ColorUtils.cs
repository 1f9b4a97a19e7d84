using System.Globalization;
using UnityEngine;

namespace TalteRel.unityEngine.utils {
	/// <summary>
	/// Reads hex colours such as "#f59f60" (opaque) or "f59f6080" (with alpha); the '#' is
	/// optional.
	/// </summary>
	public static class ColorUtils {
		public static Color32 GetColor(string hex) {
			return GetColor32A(hex);
		}

		public static Color32 GetColor32A(string hex) {
			hex = hex.TrimStart('#');
			byte a = hex.Length >= 8 ? Part(hex, 6) : (byte)255;
			return new Color32(Part(hex, 0), Part(hex, 2), Part(hex, 4), a);
		}

		private static byte Part(string hex, int start) {
			return byte.Parse(hex.Substring(start, 2), NumberStyles.HexNumber);
		}
	}
}
