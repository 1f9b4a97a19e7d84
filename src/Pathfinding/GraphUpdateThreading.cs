namespace Pathfinding {
	/// <summary>How to handle threading for graph updates</summary>
	public enum GraphUpdateThreading {
		/// <summary>Run graph update functions on the Unity thread</summary>
		UnityThread = 0,
		/// <summary>Send the whole GUO to a single async thread</summary>
		SeparateThread = 1,
		/// <summary>Run the UpdateArea(GraphUpdateObject) call in the Unity thread, but the rest in an async thread</summary>
		UnityInit = 2,
		/// <summary>Run the UpdateArea(GraphUpdateObject) call in an async thread, but the rest in Unity thread</summary>
		SeparateAndUnityInit = SeparateThread | UnityInit,
		/// <summary>
		/// UnityPost takes bit value 4 and can combine with the others. For example, SeparateThread
		/// | UnityInit gives 3.
		/// </summary>
		UnityPost = 4,
	}
}
