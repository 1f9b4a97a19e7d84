using TalteRel.common.future;

namespace TalteRel.common.service.future {
    /// <summary>
    /// Does nothing when run; whoever holds it completes it.
    /// </summary>
    public class ManualStateFuture : Future {
        protected override void OnRun() {
        }

        protected override void OnComplete() {
        }
    }
}
