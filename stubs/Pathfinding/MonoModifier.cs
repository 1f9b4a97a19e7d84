// Replacement for the A* pathfinding library (Pathfinding): MonoModifier, the base of path modifier components.
using UnityEngine;

namespace Pathfinding {
	/// <summary>
	/// A path modifier component. The Seeker on the same GameObject runs every enabled modifier
	/// on its paths, in increasing Order.
	/// </summary>
	public abstract class MonoModifier : MonoBehaviour, IPathModifier {
		public abstract int Order { get; }

		public virtual void PreProcess (Path path) {
		}

		public abstract void Apply (Path path);
	}
}
