/*
 * Adds a check to Animator for whether a parameter with a given name exists.
 */
using UnityEngine;

namespace Assets.game.util {
    public static class AnimatorExtension {
        public static bool HasParameter(this Animator animator, string paramName) {
            if (animator.parameters.Length > 0) {
                foreach (AnimatorControllerParameter animatorParam in animator.parameters) {
                    // Names are compared by exact, case-sensitive equality, and the first match
                    // returns.
                    if (animatorParam.name == paramName)
                        return true;
                }
            }
            return false;
        }
    }
}
