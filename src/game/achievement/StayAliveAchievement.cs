/*
 * Completes a global achievement when Check finds the player's current sub-character id is girl,
 * girl1 or girl2 and its health amount is exactly 1. Attach and Detach are empty, so it reacts
 * only when something calls Check.
 */
using Assets.game.achievement._base;
using Assets.game.common;
using TalteRel.common.future;
using TalteRel.common.future.utils;
using Assets.game.factory;
using Assets.game.future;
using Assets.game.manager;
using TalteRel.common;
using TalteRel.unityEngine;
using UnityEngine;

namespace Assets.game.achievement {
	internal class StayAliveAchievement : AchievementBase {
		public StayAliveAchievement(RawNode node, string achievementId) : base(node, achievementId) {
			 global = true;
		}

		public override void Check() {
			string id= Player.character.subCharacter.characterData.id;
			if (id=="girl"|| id == "girl1" || id == "girl2") {
				if (Player.character.subCharacter.health.healthAmount==1) {
					Completed();
				}
			}
		}

		public override void Attach() {

		}

		public override void Detach() {

		}
	}
}
