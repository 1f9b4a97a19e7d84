  /*
   * Completes a global achievement when the ROBOT_EAT_PISTOL game event carries an object whose
   * text is "colt1911". Attach and Detach add and remove the event handler. Check does nothing, so
   * only the event can complete it.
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
	internal class RobotEatPistolAchievement : AchievementBase {
		public RobotEatPistolAchievement(RawNode node, string achievementId) : base(node, achievementId) {
			 global = true;
		}
	
		public override void Check() {
		}

		public override void Attach() {
			GEvent.Attach(AchievementID.ROBOT_EAT_PISTOL, OnEat);
		}
		private void OnEat(object obj) {
			// The payload is compared through ToString, so any object whose text equals the id
			// matches.
			if (obj.ToString()=="colt1911") {
				Completed();
			}
		
		}
		public override void Detach() {
			GEvent.Detach(AchievementID.ROBOT_EAT_PISTOL, OnEat);
		}
	}
}
