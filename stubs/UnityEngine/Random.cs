// Stand-in for the Unity engine (UnityEngine): Random, a seedable generator (InitState) with Unity's ranges:
// Range(int, int) excludes max, Range(float, float) and value include it.
namespace UnityEngine {
	public static class Random {
		private static System.Random generator = new System.Random();

		public static void InitState(int seed) {
			generator = new System.Random(seed);
		}

		public static float value => (float)(generator.Next(0, 16777217) / 16777216.0);

		public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * value;

		public static int Range(int minInclusive, int maxExclusive) {
			if (maxExclusive > minInclusive) return minInclusive + (int)(generator.NextDouble() * ((long)maxExclusive - minInclusive));
			if (maxExclusive < minInclusive) return minInclusive - (int)(generator.NextDouble() * ((long)minInclusive - maxExclusive));
			return minInclusive;
		}
	}
}
