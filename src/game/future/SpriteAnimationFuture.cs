/*
 * Plays the first clip of a GameObject's Animator and completes after that clip's length, timed by
 * a Timer. OnRun activates the object, optionally swaps the controller, and completes at once if
 * there is no clip. OnComplete drops any timer and, by default, deactivates the object.
 */
using TalteRel.common.future;
using TalteRel.unityEngine;
using UnityEngine;

namespace Assets.game.future
{
    public class SpriteAnimationFuture : Future
    {

        private readonly Animator animator;
        private Timer timer;
        private readonly RuntimeAnimatorController controller;
        private readonly bool disableOnComplete;

        public SpriteAnimationFuture(GameObject gameObject, RuntimeAnimatorController controller, bool disableOnComplete = true)
        {
            this.disableOnComplete = disableOnComplete;
            this.controller = controller;
            // The Animator is looked up once here, so the object must already have one when the
            // future is built.
            animator = gameObject.GetComponent<Animator>();
        }

        protected override void OnRun()
        {
            animator.gameObject.SetActive(true);
            animator.enabled = true;

            // A null controller keeps whatever controller the Animator already holds.
            if (controller != null)   
            {
                animator.runtimeAnimatorController = controller;
            }

            if (animator.runtimeAnimatorController == null ||
                animator.runtimeAnimatorController.animationClips.Length == 0)
            {
                Complete();
                return;
            }
            // Only clip 0 is used; with a two-clip controller, the second clip's length plays no
            // part in the timing.
            var clip = animator.runtimeAnimatorController.animationClips[0];
            timer = Timer.Create(clip.length, Complete);
        }

        protected override void OnComplete()
        {
            

            // timer is still null when completion came from the no-clip branch in OnRun, hence the
            // check.
            if (timer != null)
                timer.Drop();
            
            if(disableOnComplete && animator != null)
                animator.gameObject.SetActive(false);
        }
    }
}
