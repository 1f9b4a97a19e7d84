namespace Pathfinding {
	/// <summary>
	/// Internal state of a path.
	/// In a path's life cycle this will start from Created then go to PathQueue, then Processing, ReturnQueue and last Returned.
	///
	/// See: <see cref="Pathfinding.Path.GetState"/>
	/// </summary>
	public enum PathState {
		/// <summary>Path has been created but not yet requested</summary>
		Created = 0,

		/// <summary>Path is in the queue to be processed</summary>
		PathQueue = 1,

		/// <summary>Path is being calculated</summary>
		Processing = 2,

		/// <summary>
		/// Path has been calculated
		///
		/// In this state, the variable CompleteState is always set to the correct value, either
		/// CompleteState.Complete, CompleteState.Error or CompleteState.Partial.
		/// </summary>
		ReturnQueue = 3,

		/// <summary>Internal use only. Not a public API</summary>
		Returned = 4,
	}
}
