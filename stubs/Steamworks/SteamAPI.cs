// Stand-in for the Steam client API (Steamworks.NET names): SteamAPI, DllCheck, Packsize, SteamClient, SteamUtils.
using System.Text;

namespace Steamworks {
	public delegate void SteamAPIWarningMessageHook_t(int nSeverity, StringBuilder pchDebugText);

	public static class SteamAPI {
		/// The store's ownership check: true (restart through Steam, so this copy quits) unless a
		/// test marked the copy as owned with SteamStandIn.SetOwned.
		public static bool RestartAppIfNecessary(AppId_t unOwnAppID) {
			return !SteamStandIn.owned;
		}

		public static bool Init() {
			return true;
		}

		public static void Shutdown() { }

		/// Delivers the replies queued since the last call.
		public static void RunCallbacks() {
			CallbackQueue.Run();
		}
	}

	public static class DllCheck {
		public static bool Test() {
			return true;
		}
	}

	public static class Packsize {
		public static bool Test() {
			return true;
		}
	}

	public static class SteamClient {
		/// No warnings are raised by the stand-in, so the hook is never called.
		public static void SetWarningMessageHook(SteamAPIWarningMessageHook_t pFunction) {
		}
	}

	public static class SteamUtils {
		internal static readonly AppId_t appId = new AppId_t(480);

		public static AppId_t GetAppID() {
			return appId;
		}

		public static string GetSteamUILanguage() {
			return "english";
		}
	}
}
