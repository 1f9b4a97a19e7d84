/*
 * Executor contract that runs actions, functions or existing futures and hands back futures. It
 * also reports taskCount and offers Shutdown and Join.
 */
using System;

using TalteRel.common.future;

namespace TalteRel.common.thread {
    public interface IExecutor {
		int taskCount { get; }

		void Shutdown();
		
		IFuture Execute(Action action);

		IFuture Execute<T>(Func<T> func);

		T Execute<T>(T future) where T : IFuture;

		void Join();
	}
}
