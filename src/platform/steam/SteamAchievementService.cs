/*
 * Steam implementation of the achievement service. Init records the current app's game id,
 * registers a logging handler for stored-achievement callbacks, and returns the running
 * stats-request future that loads each achievement's unlocked state. Completing an achievement
 * sets it on Steam and uploads stats right away, and update events are ignored. Steam callbacks
 * are delivered only when SteamAPI.RunCallbacks runs, which SteamPlatform calls every update.
 */
using System.Collections.Generic;
using Assets.game.achievement._base;
using Assets.platform._base;
using Assets.platform.steam.future;
using TalteRel.common.future;
using Steamworks;
using UnityEngine;

namespace Assets.platform.steam {
	class SteamAchievementService : AchievementServiceBase {
		/// <summary>
		/// This field is static so the static callback handler can compare against it. It is set by
		/// Init.
		/// </summary>
		private static CGameID gameID;

		private static Callback<UserAchievementStored_t> userAchievementStored;

		public SteamAchievementService() { }

		public override IFuture Init(List<AchievementBase> achievements) {
			gameID = new CGameID(SteamUtils.GetAppID());

			userAchievementStored = Callback<UserAchievementStored_t>.Create(OnAchievementStored);

			return new RequestAchievementsAndStatsFuture(gameID.m_GameID, achievements).Run();
		}

		private static void OnAchievementStored(UserAchievementStored_t pCallback) {
			// Callbacks for other games are ignored.
			if ((ulong) gameID == pCallback.m_nGameID) {
				// The code treats a zero maximum progress as a full unlock and any other value as
				// a progress report.
				if (pCallback.m_nMaxProgress == 0) {
					Debug.Log("Achievement '" + pCallback.m_rgchAchievementName + "' unlocked!");
				} else {
					Debug.Log("Achievement '" + pCallback.m_rgchAchievementName + "' progress callback, (" + pCallback.m_nCurProgress + "," + pCallback.m_nMaxProgress + ")");
				}
			}
		}

		protected override void CompleteAchievement(AchievementBase achievement) {
			SteamUserStats.SetAchievement(achievement.achievementId);
			// Both calls run on every completion. StoreStats triggers the stored callback that
			// OnAchievementStored logs.
			SteamUserStats.StoreStats();
		}

		protected override void UpdateAchievement(AchievementBase achievement) {}
	}
}
