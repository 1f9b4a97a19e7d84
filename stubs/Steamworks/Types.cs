// Stand-in for the Steam client API (Steamworks.NET names): AppId_t, CGameID, EResult and the callback structs.
namespace Steamworks {
	public struct AppId_t {
		public static readonly AppId_t Invalid = new AppId_t(0);

		public uint m_AppId;

		public AppId_t(uint value) {
			m_AppId = value;
		}
	}

	public struct CGameID {
		public ulong m_GameID;

		public CGameID(ulong GameID) {
			m_GameID = GameID;
		}

		/// An application's game id holds the app id in its low bits (type "app", no mod).
		public CGameID(AppId_t nAppID) {
			m_GameID = nAppID.m_AppId;
		}

		public static explicit operator ulong(CGameID that) {
			return that.m_GameID;
		}
	}

	public enum EResult {
		k_EResultOK = 1,
	}

	public struct UserStatsReceived_t {
		public ulong m_nGameID;
		public EResult m_eResult;
	}

	public struct UserAchievementStored_t {
		public ulong m_nGameID;
		public string m_rgchAchievementName;
		public uint m_nCurProgress;
		public uint m_nMaxProgress;
	}
}
