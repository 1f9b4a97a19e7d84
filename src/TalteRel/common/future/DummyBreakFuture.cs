/*
 * A future that completes as soon as it is run and does no work.
 */
namespace TalteRel.common.future {
    public class DummyBreakFuture : Future {
        public DummyBreakFuture() {
        }

        protected override void OnRun() {
            Complete();
        }

        protected override void OnComplete() {
        }
    }
}
