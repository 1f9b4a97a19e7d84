/*
 * Releases or destroys its object once its Update time reaches the length of the Animator
 * controller's first clip.
 */
using UnityEngine;

namespace Assets.game.component.destroy
{
    class DestroyAfterPlayback : DestroyScriptBase
    {
        private float length;

        void Awake()
        {
            length = GetComponent<Animator>().runtimeAnimatorController.animationClips[0].length;
        }

        private float counter;
        void Update()
        {
            counter += Time.deltaTime;
            if (counter >= length)
            {

                // Resetting the counter makes a pooled object count from zero again.
                counter = 0f;
                CallDestroy();
                if (!pooled) Destroy(gameObject);
            }
        }
    }
}
