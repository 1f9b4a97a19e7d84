using System.Collections.Generic;

namespace TalteRel.common.future.utils {
    /// <summary>
    /// Runs all added futures together and completes when every one of them has ended (at once
    /// when none was added). Cancelling it cancels them.
    /// </summary>
    public class CompositeFuture : Future {
        private readonly List<IFuture> futures = new List<IFuture>();
        private int left;

        public void AddFuture(IFuture future) {
            futures.Add(future);
        }

        protected override void OnRun() {
            left = futures.Count;

            if (left == 0) {
                Complete();
                return;
            }

            foreach (IFuture future in futures.ToArray()) {
                future.AddListener(OnFutureEnd);
                future.Run();
            }
        }

        private void OnFutureEnd(IFuture future) {
            left--;

            if (left == 0) {
                Complete();
            }
        }

        protected override void OnComplete() {
            if (!isCancelled) {
                return;
            }

            foreach (IFuture future in futures) {
                future.RemoveListener(OnFutureEnd);
                future.Cancel();
            }
        }
    }
}
