/*
 * Holds the active platform, built from an id by PlatformFactory. It is null when the id is not
 * known.
 */
using Assets.platform._base;

namespace Assets.platform {
	public static class CurrentPlatform {
		public static IPlatform platform {
			get;
			private set;
		}

		public static void Create(string platformId) {
			platform = PlatformFactory.Build(platformId);
		}
	}
}
