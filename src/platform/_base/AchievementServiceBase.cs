/*
 * Base class for platform achievement services. On construction it subscribes to the global
 * update-achievement and complete-achievement events and forwards each payload to the abstract
 * handlers. Subclasses supply Init, which receives the full achievement list and returns a future.
 */
using System.Collections.Generic;
using Assets.game;
using Assets.game.achievement._base;
using TalteRel.common.future;
using TalteRel.unityEngine;
using TalteRel.unityEngine._base;

namespace Assets.platform._base {
	public abstract class AchievementServiceBase : DroppableItemBase, IAchievementService {
		protected AchievementServiceBase() {
			// The event payload is cast to AchievementBase, so any other payload type throws
			// InvalidCastException.
			GEvent.Attach(GEventCaterories.UPDATE_ACHIEVEMENT, o => this.UpdateAchievement((AchievementBase) o), this);
			GEvent.Attach(GEventCaterories.COMPLETE_ACHIEVEMENT, o => this.CompleteAchievement((AchievementBase) o), this);
		}

		public abstract IFuture Init(List<AchievementBase> achievements);
		protected abstract void CompleteAchievement(AchievementBase achievement);
		protected abstract void UpdateAchievement(AchievementBase achievement);
	}
}
