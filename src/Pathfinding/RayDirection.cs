namespace Pathfinding {
	/// <summary>Ray direction to check for ground</summary>
	public enum RayDirection {
		/// <summary>Only cast rays upwards to look for valid ground</summary>
		Up,
		/// <summary>Only cast rays downwards to look for valid ground</summary>
		Down,
		/// <summary>Cast rays in both directions to look for valid ground</summary>
		Both
	}
}
