namespace Pathfinding {
	/// <summary>Delegate with a path parameter</summary>
	public delegate void OnPathDelegate(Path p);
}
