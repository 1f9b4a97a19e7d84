// Replacement for the A* pathfinding library (Pathfinding): Int3, an integer position in millimetres.
using UnityEngine;

namespace Pathfinding {
	/// <summary>Position in integer coordinates: one unit of world space is Precision units.</summary>
	public struct Int3 {
		public int x;
		public int y;
		public int z;

		public const float FloatPrecision = 1000F;
		public const float PrecisionFactor = 0.001F;

		public Int3 (Vector3 position) {
			x = (int)System.Math.Round(position.x * FloatPrecision);
			y = (int)System.Math.Round(position.y * FloatPrecision);
			z = (int)System.Math.Round(position.z * FloatPrecision);
		}

		public Int3 (int x, int y, int z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		/// <summary>Length in integer units.</summary>
		public float magnitude => (float)System.Math.Sqrt((double)x * x + (double)y * y + (double)z * z);

		public static explicit operator Int3 (Vector3 ob) => new Int3(ob);

		public static explicit operator Vector3 (Int3 ob) => new Vector3(ob.x * PrecisionFactor, ob.y * PrecisionFactor, ob.z * PrecisionFactor);

		public static Int3 operator - (Int3 lhs, Int3 rhs) => new Int3(lhs.x - rhs.x, lhs.y - rhs.y, lhs.z - rhs.z);
	}
}
