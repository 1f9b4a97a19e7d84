namespace Pathfinding.RVO {
	/// <summary>The local coordinate system an RVO simulation uses</summary>
	public enum MovementPlane {
		/// <summary>Agents primarily move in the XZ plane (horizontally). This is the usual mode for 3D games</summary>
		XZ,
		/// <summary>Agents primarily move in the XY plane (vertically). This is a mode specifically for 2D games</summary>
		XY,
	}
}
