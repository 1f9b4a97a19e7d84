using UnityEngine;

namespace Pathfinding.Util {
	/// <summary>
	/// InverseTransform should map the output of Transform back to its input.
	/// </summary>
	public interface ITransform {
		/// <summary>Transforms a point using this transformation</summary>
		Vector3 Transform(Vector3 position);

		/// <summary>Inverts the transform on a point</summary>
		Vector3 InverseTransform(Vector3 position);
	}
}
