namespace Pathfinding {
	/// <summary>
	/// Path Modifier interface for the modular Pathfinding system.
	/// </summary>
	public interface IPathModifier {
		/// <summary>
		/// Will be called before any path calculations start.
		/// </summary>
		void PreProcess(Path p);

		/// <summary>
		/// Applies the path modifier on the path. This will be called after the path has been calculated.
		/// </summary>
		void Apply(Path p);

		/// <summary>Order in which to run this modifier</summary>
		int Order { get; }
	}
}
