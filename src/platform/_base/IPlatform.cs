/*
 * Platform contract that exposes a locale, an initialized flag, and achievement and storage
 * services. It has Init, which returns an IFuture, and UnInit.
 */
using Assets.platform.future;
using TalteRel.common.future;

namespace Assets.platform._base {
    public interface IPlatform {
        string locale { get; }
        bool initialized { get; }

        IAchievementService achievementService { get; }
        IStorageService storage { get; }

        IFuture Init();
        void UnInit();
    }
}
