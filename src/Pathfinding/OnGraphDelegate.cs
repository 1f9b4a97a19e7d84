namespace Pathfinding {
	/// <summary>Generic delegate with a graph parameter</summary>
	public delegate void OnGraphDelegate(NavGraph graph);
}
