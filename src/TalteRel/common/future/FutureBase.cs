/*
 * Holds a future's done, cancelled and run flags and its two listener lists, all guarded by
 * syncRoot. Derived classes set the flags and then call CallHandlers or CallRunHandlers, which
 * take the matching list and call each listener once; Sync waits on the same lock and CallHandlers
 * wakes it.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace TalteRel.common.future {
    /// <summary>
    /// State and listeners of a future. Completion listeners are called once when the future is
    /// done or cancelled; run listeners once when it is run. A listener added after that moment is
    /// called at once.
    /// </summary>
    public abstract class FutureBase : IFuture {
        private readonly object _syncRoot = new object();
        private List<Action<IFuture>> listeners = new List<Action<IFuture>>();
        private List<Action<IFuture>> runListeners = new List<Action<IFuture>>();

        public object syncRoot {
            get { return _syncRoot; }
        }

        public bool isCancelled { get; protected set; }

        public bool isDone { get; protected set; }

        public bool wasRun { get; protected set; }

        /// <summary>
        /// A promise can't be cancelled from outside.
        /// </summary>
        protected bool promise { get; private set; }

        public IFuture AddListenerOnRun(Action<IFuture> method) {
            lock (syncRoot) {
                if (!wasRun) {
                    runListeners.Add(method);
                    return this;
                }
            }

            // Called outside the lock, so a slow or re-entering listener does not hold syncRoot
            // while other threads wait on it.
            method(this);
            return this;
        }

        public IFuture AddListener(Action<IFuture> method) {
            lock (syncRoot) {
                if (!isDone && !isCancelled) {
                    listeners.Add(method);
                    return this;
                }
            }

            method(this);
            return this;
        }

        public void RemoveListenerOnRun(Action<IFuture> method) {
            lock (syncRoot) {
                runListeners.Remove(method);
            }
        }

        public void RemoveListener(Action<IFuture> method) {
            lock (syncRoot) {
                listeners.Remove(method);
            }
        }

        public abstract void Cancel();

        public abstract IFuture Run();

        public T Cast<T>() where T : IFuture {
            // The cast goes through IFuture so it compiles for any T; a T this object does not
            // implement throws InvalidCastException.
            return (T)(IFuture)this;
        }

        public IFuture SetAsPromise() {
            // Only recorded here; derived classes read it through the protected promise property.
            promise = true;
            return this;
        }

        /// <summary>
        /// Blocks the calling thread until the future is done or cancelled.
        /// </summary>
        public IFuture Sync() {
            lock (syncRoot) {
                // Rechecked in a loop, since Monitor.Wait can return before the future has ended.
                while (!isDone && !isCancelled) {
                    Monitor.Wait(syncRoot);
                }
            }

            return this;
        }

        protected void CallHandlers() {
            List<Action<IFuture>> calls;

            lock (syncRoot) {
                // The list is swapped for a new one under the lock and called outside it, so each
                // listener runs once and may add or remove listeners while the calls go on.
                calls = listeners;
                listeners = new List<Action<IFuture>>();
                // Wakes every thread blocked in Sync.
                Monitor.PulseAll(syncRoot);
            }

            foreach (Action<IFuture> method in calls) {
                method(this);
            }
        }

        protected void CallRunHandlers() {
            List<Action<IFuture>> calls;

            lock (syncRoot) {
                calls = runListeners;
                runListeners = new List<Action<IFuture>>();
            }

            foreach (Action<IFuture> method in calls) {
                method(this);
            }
        }
    }
}
