namespace Pathfinding {
	/// <summary>
	/// Debug mode for paths.
	/// </summary>
	public enum PathLog {
		/// <summary>No path logging</summary>
		None,

		/// <summary>
		/// Normal path logging.
		/// Displays the path state after the search has completed
		/// </summary>
		Normal,

		/// <summary>
		/// Heavy path logging.
		/// Displays the whole path state every iteration of the pathfinder
		/// </summary>
		Heavy,

		/// <summary>
		/// InGame is 3 and OnlyErrors is 4. Inserting a member earlier in the list shifts the
		/// stored integer settings.
		/// </summary>
		InGame,

		/// <summary>
		/// Only displays paths which ended with an error
		/// See: CompleteState
		/// </summary>
		OnlyErrors
	}
}
