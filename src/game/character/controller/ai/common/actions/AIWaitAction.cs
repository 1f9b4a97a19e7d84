/*
 * Finishes after waitTime seconds of Updates; a time of zero or less finishes on the first Update.
 */
using UnityEngine;

namespace Assets.game.character.controller.ai.common.actions
{
    class AIWaitAction : AIActionBase
    {
        private float waitTime;

        public AIWaitAction(float waitTime)
        {
            this.waitTime = waitTime;
        }

        public override void Update()
        {
            // Time passes only while Update is called.
            waitTime -= Time.deltaTime;
            if (waitTime <= 0)
                isDone = true;
        }

        public override void OnLooseControl()
        {

        }

        public override void OnEnableControl()
        {

        }
    }
}
