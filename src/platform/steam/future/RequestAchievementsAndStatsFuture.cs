/*
 * Loads the player's achievement states from Steam into the given AchievementBase list. On run it
 * registers for the stats-received callback and polls RequestCurrentStats on every update until
 * Steam accepts the request, then calls Pause. When stats for this game arrive with an OK result,
 * it copies each achievement's unlocked flag into SetCompleted and completes. A non-OK result
 * cancels the future. The callback fires only through SteamAPI.RunCallbacks, which SteamPlatform
 * runs each update.
 */
using System.Collections.Generic;
using Assets.game.achievement._base;
using TalteRel.unityEngine.behaviour;
using TalteRel.unityEngine.loop;
using Steamworks;
using UnityEngine;

namespace Assets.platform.steam.future {
	public class RequestAchievementsAndStatsFuture : FutureBehaviour {
		private readonly ulong gameId;
		private readonly List<AchievementBase> achievements;

		private bool result;

		protected Callback<UserStatsReceived_t> userStatsReceived;

		public RequestAchievementsAndStatsFuture(ulong gameId, List<AchievementBase> achievements) {
			this.achievements = achievements;
			this.gameId = gameId;
		}

		protected override void OnRun() {
			userStatsReceived = Callback<UserStatsReceived_t>.Create(this.OnUserStatsReceived);

			// Polling starts here and continues on every update until the request is accepted.
			this.LoopOn(Loops.UPDATE, this.Update);
			this.Play();
		}

		private void OnUserStatsReceived(UserStatsReceived_t pCallback) {
			bool achieved = false;

			// we may get callbacks for other games' stats arriving, ignore them
			if (gameId == pCallback.m_nGameID) {
				// Only an OK result completes the future. Any other result cancels it, so callers
				// must handle both outcomes.
				if (EResult.k_EResultOK == pCallback.m_eResult) {
					Debug.Log("Received stats and achievements from Steam\n");

					bool ret;

					foreach (AchievementBase achievement in achievements) {
						// The achieved flag is reused across iterations but is applied only when
						// the lookup succeeds. Failed ids are logged and keep their current state.
						ret = SteamUserStats.GetAchievement(achievement.achievementId, out achieved);

						if (ret) {
							achievement.SetCompleted(achieved);
						} else {
							Debug.LogWarning("SteamUserStats.GetAchievement failed for Achievement " + achievement.achievementId + "\nIs it registered in the Steam Partner site?");
						}
					}
					
					// The future completes even if some lookups failed.
					this.Complete();
				} else {
					Debug.Log("RequestStats - failed, " + pCallback.m_eResult);
					this.Cancel();
				}
			}
		}

		private void Update() {
			// False means Steam could not send the request yet, so the next update tries again.
			result = SteamUserStats.RequestCurrentStats();

			if (result) {
				this.Pause();
				Debug.Log("Get Stats");
			}
		}

		protected override void OnComplete() { }
	}
}
