// Replacement for the A* pathfinding library (Pathfinding): AstarPath, the component that holds the graphs and runs path requests.
using System.Collections.Generic;
using Pathfinding;
using UnityEngine;

/// <summary>
/// Holds the graphs, answers nearest node queries and calculates queued paths in its Update,
/// so a path requested in one frame is returned at the latest in the next one.
/// </summary>
public class AstarPath : MonoBehaviour {
	/// <summary>The AstarPath object of the scene (set in Awake)</summary>
	public static AstarPath active;

	/// <summary>
	/// The graphs. The game's AStar prefab holds one grid graph, so a new AstarPath starts with
	/// one empty GridGraph.
	/// </summary>
	public NavGraph[] graphs = { new GridGraph() };

	/// <summary>Which calculated paths are written to the log</summary>
	public PathLog logPathResults = PathLog.Normal;

	/// <summary>Editor drawing of unwalkable nodes; nothing is drawn in the replacement</summary>
	public bool showUnwalkableNodes = true;

	readonly List<Path> pathQueue = new List<Path>();

	void Awake () {
		active = this;
	}

	void OnDestroy () {
		if (active == this) active = null;
	}

	/// <summary>Builds the nodes of every graph</summary>
	public void Scan () {
		foreach (var graph in graphs) graph.ScanInternal();
	}

	/// <summary>Applies the update to every graph at once</summary>
	public void UpdateGraphs (GraphUpdateObject ob) {
		foreach (var graph in graphs) graph.UpdateArea(ob);
	}

	/// <summary>The suitable node closest to position over all graphs</summary>
	public NNInfo GetNearest (Vector3 position, NNConstraint constraint) {
		var best = new NNInfoInternal(null);
		float bestDist = float.PositiveInfinity;
		foreach (var graph in graphs) {
			var info = graph.GetNearest(position, constraint);
			if (info.node == null) continue;
			float d = (info.clampedPosition - position).sqrMagnitude;
			if (d < bestDist) {
				bestDist = d;
				best = info;
			}
		}
		return new NNInfo(best);
	}

	/// <summary>Queues a path; it is calculated and its callback called in the next Update</summary>
	public static void StartPath (Path path) {
		path.PipelineState = PathState.PathQueue;
		active.pathQueue.Add(path);
	}

	void Update () {
		var paths = pathQueue.ToArray();
		pathQueue.Clear();
		foreach (var p in paths) {
			p.PipelineState = PathState.Processing;
			if (!p.error) p.Calculate();
			p.PipelineState = PathState.ReturnQueue;
			if (logPathResults != PathLog.None && (logPathResults != PathLog.OnlyErrors || p.error)) {
				Debug.Log(p.error ? "Path Failed : " + p.errorLog : "Path Completed : Path Length " + p.vectorPath.Count);
			}
			p.callback?.Invoke(p);
			p.PipelineState = PathState.Returned;
		}
	}
}
