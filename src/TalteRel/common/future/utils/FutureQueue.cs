using System;
using System.Collections.Generic;

namespace TalteRel.common.future.utils {
    /// <summary>
    /// Runs the added futures one after another in the order added; onFutureComplete is called as
    /// each one ends.
    /// </summary>
    public class FutureQueue {
        private readonly Queue<IFuture> queue = new Queue<IFuture>();
        private IFuture current;

        public event Action<IFuture> onFutureComplete;

        public void Add(IFuture future) {
            queue.Enqueue(future);

            if (current == null) {
                Next();
            }
        }

        /// <summary>
        /// Drops the waiting futures and cancels the running one.
        /// </summary>
        public void Cancel() {
            queue.Clear();

            IFuture running = current;
            current = null;

            if (running != null) {
                running.RemoveListener(OnFutureEnd);
                running.Cancel();
            }
        }

        private void Next() {
            if (queue.Count == 0) {
                return;
            }

            current = queue.Dequeue();
            current.AddListener(OnFutureEnd);
            current.Run();
        }

        private void OnFutureEnd(IFuture future) {
            current = null;

            if (onFutureComplete != null) {
                onFutureComplete(future);
            }

            // The handler may have added a future, which is then already running.
            if (current == null) {
                Next();
            }
        }
    }
}
