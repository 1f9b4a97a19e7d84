namespace Pathfinding {
	/// <summary>Delegate with an AstarPath parameter</summary>
	public delegate void OnScanDelegate(AstarPath script);
}
