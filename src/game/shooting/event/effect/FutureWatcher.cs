using System.Collections.Generic;
using TalteRel.common.future;

namespace Assets.game.shooting.@event.effect {
    /// <summary>
    /// Keeps the futures still running so they can all be cancelled at once.
    /// </summary>
    public class FutureWatcher {
        private readonly List<IFuture> futures = new List<IFuture>();

        public void AddFuture(IFuture future) {
            futures.Add(future);
            future.AddListener(f => futures.Remove(f));
        }

        public void CancelFutures() {
            foreach (var future in new List<IFuture>(futures)) {
                future.Cancel();
            }
            futures.Clear();
        }
    }
}
