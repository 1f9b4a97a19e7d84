/*
 * Achievement service contract that is set up from a list of achievements and returns an IFuture.
 */
using System.Collections.Generic;

using TalteRel.common.future;

using Assets.game.achievement._base;

namespace Assets.platform._base {
    public interface IAchievementService {
        IFuture Init(List<AchievementBase> achievements);
    }
}
