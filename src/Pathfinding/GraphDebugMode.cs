namespace Pathfinding {
	/// <summary>
	/// Modes for coloring nodes in the sceneview.
	/// </summary>
	public enum GraphDebugMode {
		/// <summary>Color Nodes in Sceneview according to what area they represent</summary>
		Areas,
		/// <summary>Color Nodes in Sceneview according to their G score</summary>
		G,
		/// <summary>Color Nodes in Sceneview according to their H score</summary>
		H,
		/// <summary>Color Nodes in Sceneview according to their F score</summary>
		F,
		/// <summary>Color Nodes in Sceneview according to their penalty</summary>
		Penalty,
		/// <summary>Show Node Connections in the Sceneview</summary>
		Connections,
		/// <summary>Color Nodes in Sceneview according to the node's tags</summary>
		Tags
	}
}
