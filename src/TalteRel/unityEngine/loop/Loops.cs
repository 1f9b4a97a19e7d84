namespace TalteRel.unityEngine.loop {
	/// <summary>
	/// Loop types run by LoopRunner: UPDATE each Update, LATE_UPDATE each LateUpdate, LEGACY_GUI
	/// each OnGUI. Any other loop type (below 64, see SyncHelper) is run each Update after UPDATE,
	/// in ascending order.
	/// </summary>
	public static class Loops {
		public const int UPDATE = 0;
		public const int LATE_UPDATE = 1;
		public const int LEGACY_GUI = 2;
	}
}
