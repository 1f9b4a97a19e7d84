/*
 * Releases or destroys its object once the Update deltas add up to time seconds. The counter then
 * resets, so a pooled object waits the full time again.
 */
using UnityEngine;

namespace Assets.game.component.destroy
{
    class DestroyAfterTime : DestroyScriptBase
    {
        public float time;
        private float counter;

        void Update()
        {
            counter += Time.deltaTime;
            if (counter >= time)
            {
                counter = 0f;
                CallDestroy();
                if (!pooled) Destroy(gameObject);
            }
        }
    }
}
