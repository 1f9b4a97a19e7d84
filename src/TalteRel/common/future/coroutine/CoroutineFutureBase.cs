/*
 * Steps an enumerator one yielded future at a time. Next adds itself as a listener on each yielded
 * future and moves on when that future notifies it. Cancelling detaches from the awaited future
 * and cancels it.
 */
using System.Collections;

namespace TalteRel.common.future.coroutine {
    public abstract class CoroutineFutureBase : Future {

        protected IEnumerator enumerator;
        protected IFuture currentFuture;

        protected CoroutineFutureBase() {
        }

        protected void Next(IFuture obj) {
            if (isCancelled) {
                return;
            }

            // A null yield ends the coroutine here, just like the end of the enumerator; it does
            // not skip a frame.
            if (enumerator.MoveNext() && enumerator.Current != null) {
                currentFuture = (IFuture)enumerator.Current;
                currentFuture.AddListener(Next);
            }
            else {
                Complete();
            }
        }

        protected override void OnComplete() {
            if (isCancelled && currentFuture != null) {
                currentFuture.RemoveListener(Next);
                currentFuture.Cancel();
            }

            currentFuture = null;
            enumerator = null;
        }
    }
}
