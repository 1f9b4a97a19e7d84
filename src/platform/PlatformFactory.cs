/*
 * Maps a platform id to an implementation. Only "steam" is known, and any other id returns null.
 */
using Assets.platform._base;
using Assets.platform.steam;

namespace Assets.platform {
	public static class PlatformFactory {
		public static IPlatform Build(string platform) {
			switch (platform) {
				case "steam":
					return new SteamPlatform();
				default:
					return null;
			}
		}
	}
}
