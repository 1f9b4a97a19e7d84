namespace Pathfinding {
	/// <summary>Callback for graph scanning statuses</summary>
	public delegate void OnScanStatus(Progress progress);
}
