using Assets.game;

namespace TalteRel.unityEngine {
	/// <summary>
	/// GEvent categories of the application's life.
	/// </summary>
	public static class GameLoop {
		/// <summary>
		/// Raised by LoopRunner when the application quits.
		/// </summary>
		public static readonly string EVENT_APP_QUIT = GEvent.GetUniqueCategory();
	}
}
