namespace Pathfinding {
	/// <summary>
	/// Status of a path.
	/// In the case of a seeker, this is the status of the latest calculated path that it has returned.
	/// If a new path is still being calculated, then this refers to the previous path.
	///
	/// See: Seeker.GetState
	/// See: Path.CompleteState
	/// </summary>
	public enum PathCompleteState {
		/// <summary>The path has not yet been calculated or is in the process of being calculated</summary>
		NotCalculated = 0,
		/// <summary>An error occurred and a valid path could not be calculated</summary>
		Error = 1,
		/// <summary>The path is complete. I.e the end points are connected and the path went exactly to the specified end point</summary>
		Complete = 2,
		/// <summary>
		/// The path is partial. It was not completed, but part of it was calculated. This will happen if no
		/// valid node can be found at the end points and the Path.calculatePartial option is enabled, or if
		/// the Path.endingCondition used decides.
		/// </summary>
		Partial = 3,
	}
}
