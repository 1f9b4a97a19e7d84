/*
 * Turns a character into a half-transparent spirit while the effect lasts. Applying it takes away
 * control, disables its collider and fades the body sprite to half alpha. Cancelling restores all
 * three.
 */
using Assets.game.character;
using UnityEngine;

namespace Assets.game.effect.behaviour.character.ninja
{
    class NinjaSpiritEffectView : EffectViewBase
    {
        public NinjaSpiritEffectView(EffectBase effect, CharacterView characterView) : base(effect, characterView)
        {
        }

        protected override void OnApply(EffectBase obj)
        {
            // OnCancel passes the same key string to Control, so keep the two calls in step.
            characterView.controller.Control(false, "ninja_invisibility");
            characterView.subCharacterView.collider.enabled = false;
            characterView.subCharacterView.bodySpriteRenderer.color = new Color(1f, 1f, 1f, 0.5f);
        }

        protected override void OnTick(EffectBase obj)
        {
        }

        protected override void OnCancel(EffectBase obj)
        {
            characterView.controller.Control(true, "ninja_invisibility");
            characterView.subCharacterView.collider.enabled = true;
            characterView.subCharacterView.bodySpriteRenderer.color = Color.white;
        }
    }
}
