/*
 * Wraps a function that returns an enumerator of futures, and holds zero to four arguments for it
 * until Run. Running calls the function with the stored arguments and gives the enumerator to the
 * base class, which steps through it. On completion or cancellation the function reference is
 * dropped, while the stored arguments stay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TalteRel.common.future.coroutine {
    /// <summary>
    /// This is the one-argument variant. The variants below differ only in how many arguments they
    /// store and pass.
    /// </summary>
    public class CoroutineFuture<T1> : CoroutineFutureBase {
        /// <summary>
        /// Not readonly, because OnComplete clears it.
        /// </summary>
        private Func<T1, IEnumerator<IFuture>> func;
        private readonly T1 param1;

        public CoroutineFuture(Func<T1, IEnumerator<IFuture>> func, T1 param1) {
            this.param1 = param1;
            this.func = func;
        }

        /// <summary>
        /// func is called only here, so none of its code runs before Run. Next(null) then pulls the
        /// first yielded future straight away.
        /// </summary>
        protected override void OnRun() {
            enumerator = func(param1);
            Next(null);
        }

        /// <summary>
        /// The base runs first: when this future was cancelled it cancels the awaited future, and
        /// it always clears the enumerator. Clearing func afterwards releases whatever the delegate
        /// captured.
        /// </summary>
        protected override void OnComplete() {
            base.OnComplete();
            func = null;
        }
    }

    public class CoroutineFuture<T1, T2> : CoroutineFutureBase {
        private Func<T1, T2, IEnumerator<IFuture>> func;
        private readonly T1 param1;
        private readonly T2 param2;

        public CoroutineFuture(Func<T1, T2, IEnumerator<IFuture>> func, T1 param1, T2 param2) {
            this.param1 = param1;
            this.param2 = param2;
            this.func = func;
        }

        protected override void OnRun() {
            enumerator = func(param1, param2);
            Next(null);
        }

        protected override void OnComplete() {
            base.OnComplete();
            func = null;
        }
    }

    public class CoroutineFuture<T1, T2, T3> : CoroutineFutureBase {
        private Func<T1, T2, T3, IEnumerator<IFuture>> func;
        private readonly T1 param1;
        private readonly T2 param2;
        private readonly T3 param3;

        public CoroutineFuture(Func<T1, T2, T3, IEnumerator<IFuture>> func, T1 param1, T2 param2, T3 param3) {
            this.param1 = param1;
            this.param2 = param2;
            this.param3 = param3;
            this.func = func;
        }

        protected override void OnRun() {
            enumerator = func(param1, param2, param3);
            Next(null);
        }

        protected override void OnComplete() {
            base.OnComplete();
            func = null;
        }
    }

    public class CoroutineFuture<T1, T2, T3, T4> : CoroutineFutureBase {
        private Func<T1, T2, T3, T4, IEnumerator<IFuture>> func;
        private readonly T1 param1;
        private readonly T2 param2;
        private readonly T3 param3;
        private readonly T4 param4;

        public CoroutineFuture(Func<T1, T2, T3, T4, IEnumerator<IFuture>> func, T1 param1, T2 param2, T3 param3, T4 param4) {
            this.param1 = param1;
            this.param2 = param2;
            this.param3 = param3;
            this.param4 = param4;
            this.func = func;
        }

        protected override void OnRun() {
            enumerator = func(param1, param2, param3, param4);
            Next(null);
        }

        protected override void OnComplete() {
            base.OnComplete();
            func = null;
        }
    }

    /// <summary>
    /// Variant that takes no arguments.
    /// </summary>
    public class CoroutineFuture : CoroutineFutureBase {
        private Func<IEnumerator<IFuture>> func;

        public CoroutineFuture(Func<IEnumerator<IFuture>> func) {
            this.func = func;
        }

        /// <summary>
        /// A second Run does not call func again, because Future.Run returns early after the first
        /// run.
        /// </summary>
        protected override void OnRun() {
            enumerator = func();
            Next(null);
        }

        protected override void OnComplete() {
            base.OnComplete();
            func = null;
        }
    }
}
