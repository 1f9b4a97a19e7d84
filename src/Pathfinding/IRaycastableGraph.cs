using UnityEngine;

namespace Pathfinding {
	/// <summary>
	/// Graphs that implement this interface can perform a raycast.
	/// </summary>
	public interface IRaycastableGraph {
		/// <summary>
		/// Performs a raycast on the graph.
		/// Checks if there is a clear line between start and end in the graph.
		/// </summary>
		bool Linecast(Vector3 start, Vector3 end);

		/// <summary>
		/// Performs a raycast on the graph.
		///
		/// This will check if there is a clear line between start and end on the graph.
		/// </summary>
		/// <param name="start">The start position of the line</param>
		/// <param name="end">The end position of the line</param>
		/// <param name="hint">You can pass the node closest to the start to optimize the function. If you do not have such a node you can pass null.</param>
		bool Linecast(Vector3 start, Vector3 end, GraphNode hint);

		/// <summary>
		/// Performs a raycast on the graph.
		///
		/// This will check if there is a clear line between start and end on the graph.
		/// </summary>
		/// <param name="start">The start position of the line</param>
		/// <param name="end">The end position of the line</param>
		/// <param name="hint">You can pass the node closest to the start to optimize the function. If you do not have such a node you can pass null.</param>
		/// <param name="hit">Contains info on what was hit, see GraphHitInfo</param>
		bool Linecast(Vector3 start, Vector3 end, GraphNode hint, out GraphHitInfo hit);

		/// <summary>
		/// Performs a raycast on the graph.
		/// </summary>
		/// <param name="start">The start position of the line</param>
		/// <param name="end">The end position of the line</param>
		/// <param name="hint">You can pass the node closest to the start to optimize the function. If you do not have such a node you can pass null.</param>
		/// <param name="hit">Contains info on what was hit, see GraphHitInfo</param>
		/// <param name="trace">If a list is passed, then it will be filled with all nodes the linecast traverses</param>
		bool Linecast(Vector3 start, Vector3 end, GraphNode hint, out GraphHitInfo hit, System.Collections.Generic.List<GraphNode> trace);
	}
}
