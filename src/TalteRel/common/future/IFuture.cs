/*
 * Contract for a future that can be cancelled. Callers add or remove listeners for run and
 * completion, start it with Run, and read isCancelled, isDone and wasRun. The Add methods return
 * the future so calls can be chained.
 */
using System;

namespace TalteRel.common.future {
    public interface IFuture {
        object syncRoot { get; }

        bool isCancelled { get; }

        bool isDone { get; }

        bool wasRun { get; }

		IFuture AddListenerOnRun(Action<IFuture> method);

		IFuture AddListener(Action<IFuture> method);

		void RemoveListenerOnRun(Action<IFuture> method);

		void RemoveListener(Action<IFuture> method);

		void Cancel();

		IFuture Run();

		T Cast<T>() where T : IFuture;

		IFuture SetAsPromise();

		IFuture Sync();
	}
}
