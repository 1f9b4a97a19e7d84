namespace Pathfinding {
	/// <summary>Collider collision check shape to use</summary>
	public enum ColliderType {
		/// <summary>
		/// Sphere is zero, so an unset ColliderType field reads as Sphere.
		/// </summary>
		Sphere,
		Capsule,
		Ray,
	}
}
