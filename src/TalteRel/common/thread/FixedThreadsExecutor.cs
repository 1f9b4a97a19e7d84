using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Threading;
using TalteRel.common.future;

namespace TalteRel.common.thread {
    /// <summary>
    /// A fixed number of background worker threads taking jobs from one queue in the order they
    /// were added. taskCount counts jobs waiting or running. A job's error is logged. Shutdown lets
    /// the workers finish the queue, waits for them to end, then throws the first job's error.
    /// </summary>
    public class FixedThreadsExecutor : IExecutor {
        private readonly Queue<Job> queue = new Queue<Job>();
        private readonly List<Thread> threads = new List<Thread>();
        private int count;
        private bool shutdown;
        private Exception error;

        public FixedThreadsExecutor(int threadsCount, ThreadPriority priority) {
            for (int i = 0; i < threadsCount; i++) {
                Thread thread = new Thread(Work);
                thread.IsBackground = true;
                thread.Priority = priority;
                threads.Add(thread);
                thread.Start();
            }
        }

        public int taskCount {
            get {
                lock (queue) {
                    return count;
                }
            }
        }

        public void Shutdown() {
            lock (queue) {
                shutdown = true;
                Monitor.PulseAll(queue);
            }

            foreach (Thread thread in threads) {
                if (thread != Thread.CurrentThread) {
                    thread.Join();
                }
            }

            if (error != null) {
                ExceptionDispatchInfo.Capture(error).Throw();
            }
        }

        public IFuture Execute(Action action) {
            return Add(new Job(action));
        }

        public IFuture Execute<T>(Func<T> func) {
            return Add(new Job(() => func()));
        }

        /// <summary>
        /// The future is run on a worker thread.
        /// </summary>
        public T Execute<T>(T future) where T : IFuture {
            Add(new Job(() => future.Run()));
            return future;
        }

        /// <summary>
        /// Waits until every job added so far has ended.
        /// </summary>
        public void Join() {
            lock (queue) {
                while (count > 0) {
                    Monitor.Wait(queue);
                }
            }
        }

        private Job Add(Job job) {
            lock (queue) {
                queue.Enqueue(job);
                count++;
                Monitor.PulseAll(queue);
            }

            return job;
        }

        private void Work() {
            while (true) {
                Job job;

                lock (queue) {
                    while (queue.Count == 0 && !shutdown) {
                        Monitor.Wait(queue);
                    }

                    if (queue.Count == 0) {
                        return;
                    }

                    job = queue.Dequeue();
                }

                try {
                    job.Run();
                }
                catch (Exception e) {
                    UnityEngine.Debug.LogException(e);
                    lock (queue) {
                        error = error ?? e;
                    }
                }
                finally {
                    lock (queue) {
                        count--;
                        Monitor.PulseAll(queue);
                    }
                }
            }
        }

        /// <summary>
        /// Completes once its work has run.
        /// </summary>
        private class Job : Future {
            private readonly Action work;

            public Job(Action work) {
                this.work = work;
            }

            protected override void OnRun() {
                work();
                Complete();
            }

            protected override void OnComplete() {
            }
        }
    }
}
