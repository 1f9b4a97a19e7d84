/*
 * Completes once the character's customAnimator reports a normalizedTime of at least count, polled
 * each update frame. The default count of 1 waits until normalizedTime reaches 1.
 */
using Assets.game.character.subCharacter._base;
using TalteRel.unityEngine.behaviour;
using TalteRel.unityEngine.loop;
using UnityEngine;

namespace Assets.game.future {
    class WaitAnimationFuture : FutureBehaviour {
        private readonly SubCharacterBaseView character;
        private readonly int count;


        public WaitAnimationFuture(SubCharacterBaseView character, int count = 1) {
            this.count = count;
            this.character = character;
        }

        private void Update() {
            if(character.customAnimator.normalizedTime >= count) {
                Complete();
            }
        }

        protected override void OnRun() {
            // Forced once before the loop is hooked, so the first poll does not read a value left
            // over from before the run.
            character.customAnimator.ForceUpdate();
            LoopOn(Loops.UPDATE, Update);
            Play();
        }

        protected override void OnComplete() {
        }
    }
}
