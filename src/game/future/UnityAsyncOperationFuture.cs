/*
 * Wraps a Unity AsyncOperation as a future that polls isDone on each update frame after running
 * and completes once it is true.
 */
using TalteRel.unityEngine.behaviour;
using TalteRel.unityEngine.loop;
using UnityEngine;

namespace Assets.game.future {
    public class UnityAsyncOperationFuture : FutureBehaviour {
        private readonly AsyncOperation asyncOperation;

        public UnityAsyncOperationFuture(AsyncOperation asyncOperation) {
            this.asyncOperation = asyncOperation;
        }

        protected override void OnRun() {
            LoopOn(Loops.UPDATE, OnUpdate);
            Play();
        }

        /// <summary>
        /// An operation that is already done still completes only on the first update frame, not
        /// inside OnRun.
        /// </summary>
        private void OnUpdate() {
            if (asyncOperation.isDone) {
                Complete();
            }
        }

        protected override void OnComplete() {
        }
    }
}
