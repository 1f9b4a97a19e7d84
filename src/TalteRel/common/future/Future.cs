/*
 * Runs a future's work at most once and finishes it at most once, through either Complete or
 * Cancel. Whichever comes first sets its flag, runs OnComplete and then calls the handlers.
 */
using TalteRel.unityEngine;

namespace TalteRel.common.future {
    public abstract class Future : FutureBase {
        protected abstract void OnRun();

        protected abstract void OnComplete();

        protected Future() {
        }

        public override void Cancel() {
            if (promise || isCancelled || isDone) {
                return;
            }

            isCancelled = true;

            OnComplete();
            CallHandlers();
        }

        public void Complete() {
            if (isCancelled || isDone) {
                return;
            }

            isDone = true;

            OnComplete();
            CallHandlers();
        }

        public override IFuture Run() {
            // wasRun is set before OnRun, so a nested Run call returns at once. OnRun may call
            // Complete itself, and the run handlers still fire afterwards.
            if (wasRun || isCancelled || isDone) {
                return this;
            }

            wasRun = true;

            OnRun();

            CallRunHandlers();

            return this;
        }
    }
}
