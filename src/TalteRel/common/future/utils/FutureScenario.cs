/*
 * Runs groups of futures in order: each step is a CompositeFuture that runs its futures together,
 * and the step's completion starts the next one through OnStepEnd. The finished flag makes
 * completion and Cancel report onComplete only once.
 */
using System;
using System.Collections.Generic;
using TalteRel.common.future.coroutine;

namespace TalteRel.common.future.utils {
    /// <summary>
    /// Steps run one after another; the futures and tasks of one step run together. AddFuture and
    /// ExecuteTask add to the current step, Next starts a new one. onComplete gets true when the
    /// scenario was cancelled, false when every step ended.
    /// </summary>
    public class FutureScenario {
        private readonly List<CompositeFuture> steps = new List<CompositeFuture>();
        private CompositeFuture currentStep;
        private int stepIndex;
        private int count;
        private bool finished;

        public event Action<bool> onComplete;

        public FutureScenario() {
            // The first step exists from the start, so AddFuture always has a last step to add to.
            Next();
        }

        public bool isEmpty {
            get { return count == 0; }
        }

        public void AddFuture(IFuture future) {
            steps[steps.Count - 1].AddFuture(future);
            // count spans all steps, so several empty steps from Next still leave isEmpty true.
            count++;
        }

        public void ExecuteTask(Action task) {
            AddFuture(new CoroutineFuture<Action>(Task, task));
        }

        public void Next() {
            steps.Add(new CompositeFuture());
        }

        public void Run() {
            stepIndex = 0;
            // finished is not reset, so once the scenario has ended or been cancelled a second Run
            // does nothing.
            RunStep();
        }

        public void Cancel() {
            if (finished) {
                return;
            }

            finished = true;

            if (currentStep != null) {
                // The listener is removed first so the cancelled step does not go on to start the
                // next one.
                currentStep.RemoveListener(OnStepEnd);
                currentStep.Cancel();
            }

            if (onComplete != null) {
                onComplete(true);
            }
        }

        private void RunStep() {
            if (finished) {
                return;
            }

            if (stepIndex >= steps.Count) {
                finished = true;

                if (onComplete != null) {
                    onComplete(false);
                }

                return;
            }

            currentStep = steps[stepIndex++];
            currentStep.AddListener(OnStepEnd);
            currentStep.Run();
        }

        private void OnStepEnd(IFuture step) {
            RunStep();
        }

        private static IEnumerator<IFuture> Task(Action task) {
            task();
            yield break;
        }
    }
}
