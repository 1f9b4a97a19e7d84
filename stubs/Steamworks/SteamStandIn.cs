// Stand-in for the Steam client API (Steamworks.NET names): the host's and tests' handle on the stand-in (not part of Steamworks.NET).
using System.IO;

namespace Steamworks {
	public static class SteamStandIn {
		private static string remoteStorageFolder;

		/// Set only by a test's own call; no setting, file or start marks the copy as owned.
		internal static bool owned { get; private set; }

		public static void SetOwned(bool value) {
			owned = value;
		}

		/// Folder of SteamRemoteStorage's files; <working dir>/persistent/steam_remote unless set.
		public static string RemoteStorageFolder {
			get { return remoteStorageFolder ?? Path.Combine(Directory.GetCurrentDirectory(), "persistent", "steam_remote"); }
			set { remoteStorageFolder = value; }
		}
	}
}
