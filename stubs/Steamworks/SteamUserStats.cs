// Stand-in for the Steam client API (Steamworks.NET names): SteamUserStats, achievements kept in memory.
using System.Collections.Generic;

namespace Steamworks {
	public static class SteamUserStats {
		private static readonly Dictionary<string, bool> achievements = new Dictionary<string, bool>();
		private static readonly List<string> changed = new List<string>();

		/// Queues a UserStatsReceived_t for this app, delivered by SteamAPI.RunCallbacks.
		public static bool RequestCurrentStats() {
			CallbackQueue.Post(new UserStatsReceived_t {
				m_nGameID = new CGameID(SteamUtils.appId).m_GameID,
				m_eResult = EResult.k_EResultOK
			});
			return true;
		}

		public static bool GetAchievement(string pchName, out bool pbAchieved) {
			achievements.TryGetValue(pchName, out pbAchieved);
			return true;
		}

		public static bool SetAchievement(string pchName) {
			bool achieved;
			if (!achievements.TryGetValue(pchName, out achieved) || !achieved) {
				achievements[pchName] = true;
				changed.Add(pchName);
			}
			return true;
		}

		/// Queues a UserAchievementStored_t (a full unlock: max progress 0) for each achievement
		/// set since the last store.
		public static bool StoreStats() {
			foreach (string name in changed) {
				CallbackQueue.Post(new UserAchievementStored_t {
					m_nGameID = new CGameID(SteamUtils.appId).m_GameID,
					m_rgchAchievementName = name,
					m_nCurProgress = 0,
					m_nMaxProgress = 0
				});
			}
			changed.Clear();
			return true;
		}
	}
}
