/*
 * An Animator-requiring component that specializes CustomAnimatorBase with the global Transition
 * type and adds no members.
 */
using UnityEngine;

namespace Assets.game.component.animation
{ 
        [RequireComponent(typeof(Animator))]
        public class CustomAnimator : CustomAnimatorBase<global::Transition>
        {
        }    
}
