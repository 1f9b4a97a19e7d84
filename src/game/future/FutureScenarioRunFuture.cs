/*
 * Runs a scenario and ends with its outcome: an empty scenario completes at once, a false result
 * completes this future, and a true result cancels it.
 */
using TalteRel.common.future;
using TalteRel.common.future.utils;

namespace Assets.game.future
{
    public class FutureScenarioRunFuture : Future
    {

        private readonly FutureScenario futureScenario;

        public FutureScenarioRunFuture(FutureScenario futureScenario)
        {
            this.futureScenario = futureScenario;
        }

        protected override void OnRun()
        {
            if (futureScenario.isEmpty)
            {
                Complete();
                return;
            }
            futureScenario.onComplete += result =>
            {
                if (!result)
                {
                    Complete();
                }
                else
                {
                    Cancel();
                }
            };
            futureScenario.Run();
        }

        /// <summary>
        /// When OnComplete runs for a cancelled future, the wrapped scenario is cancelled as well.
        /// </summary>
        protected override void OnComplete()
        {
            if (isCancelled)
            {
                futureScenario.Cancel();
            }
        }
    }
}
