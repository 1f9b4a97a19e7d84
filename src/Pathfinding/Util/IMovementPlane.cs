using UnityEngine;

namespace Pathfinding.Util {
	/// <summary>Handles 3D to 2D coordinate systems conversions</summary>
	public interface IMovementPlane {
		/// <summary>Convert from the XZ plane to the movement plane</summary>
		Vector2 ToPlane(Vector3 p);

		/// <summary>
		/// Convert from the XZ plane to the movement plane.
		///
		/// <code>
		/// float elevation;
		/// var point = movementPlane.ToPlane(someVector, out elevation);
		///
		/// // point is now someVector mapped down onto the 2D plane
		/// // and elevation is the part of someVector that was thrown away
		///
		/// // Convert back to the original someVector
		/// someVector = movementPlane.ToWorld(point, elevation);
		/// </code>
		/// </summary>
		/// <param name="p">Point to transform</param>
		/// <param name="elevation">Will be set to the distance along the normal from the movement plane</param>
		Vector2 ToPlane(Vector3 p, out float elevation);

		/// <summary>Convert a point on the 2D movement plane plus an elevation to world space</summary>
		Vector3 ToWorld(Vector2 p, float elevation = 0);
	}
}
