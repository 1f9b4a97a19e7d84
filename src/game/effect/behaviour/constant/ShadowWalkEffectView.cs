/*
 * Makes the character see-through and passable while it moves. Each tick compares the body's
 * position with the one stored on the previous tick and sets the collider and sprite alpha to
 * match; cancelling restores both.
 */
using Assets.game.character;
using UnityEngine;

namespace Assets.game.effect.behaviour.constant {
    class ShadowWalkEffectView : EffectViewBase {
        /// <summary>
        /// Starts as the zero vector, so the first tick counts as movement unless the body sits at
        /// the origin.
        /// </summary>
        private Vector3 lastPosition;

        public ShadowWalkEffectView(EffectBase effect, CharacterView characterView) : base(effect, characterView) {
        }

        protected override void OnApply(EffectBase obj) {
            
        }

        protected override void OnTick(EffectBase obj) {
            GameObject mainObj = characterView.subCharacterView.mainObj;
            CapsuleCollider2D collider = characterView.subCharacterView.collider;
            SpriteRenderer bodySpriteRenderer = characterView.subCharacterView.bodySpriteRenderer;
            if (!characterView.character.subCharacter.health.died) {
                // Any change since the last tick, however small, disables the collider and drops
                // alpha to 0.5.
                if (mainObj.transform.position != lastPosition) {
                    collider.enabled = false;
                    bodySpriteRenderer.color = new Color(1F, 1F, 1F, 0.5F);
                } else {
                    collider.enabled = true;
                    bodySpriteRenderer.color = new Color(1F, 1F, 1F, 1F);
                }
                lastPosition = mainObj.transform.position;
            }
        }

        /// <summary>
        /// Makes the body solid and opaque whatever the last tick left.
        /// </summary>
        protected override void OnCancel(EffectBase obj) {
            CapsuleCollider2D collider = characterView.subCharacterView.collider;
            SpriteRenderer bodySpriteRenderer = characterView.subCharacterView.bodySpriteRenderer;
            collider.enabled = true;
            bodySpriteRenderer.color = new Color(1F, 1F, 1F, 1F);
        }
    }
}
