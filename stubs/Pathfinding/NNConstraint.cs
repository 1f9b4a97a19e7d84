// Replacement for the A* pathfinding library (Pathfinding): NNConstraint, the filter of nearest node queries.
namespace Pathfinding {
	/// <summary>Which nodes a nearest node query may return.</summary>
	public class NNConstraint {
		/// <summary>Only nodes whose Walkable equals walkable are suitable</summary>
		public bool walkable = true;

		/// <summary>Only nodes in the given area are suitable (when area is 0 or more)</summary>
		public bool constrainArea = false;

		public int area = -1;

		/// <summary>Walkable nodes only</summary>
		public static NNConstraint Default => new NNConstraint();

		public virtual bool Suitable (GraphNode node) {
			if (node.Walkable != walkable) return false;
			if (constrainArea && area >= 0 && node.Area != area) return false;
			return true;
		}
	}
}
