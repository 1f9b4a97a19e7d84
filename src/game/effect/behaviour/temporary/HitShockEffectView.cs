/*
 * Links an effect to its character's controller: applying it calls Control with false under
 * "hit_shock", cancelling calls it with true, and ticks change nothing.
 */
using Assets.game.character;
using UnityEngine;

namespace Assets.game.effect.behaviour.temporary
{
    class HitShockEffectView : EffectViewBase
    {
        public HitShockEffectView(EffectBase effect, CharacterView characterView) : base(effect, characterView)
        {
        }

        protected override void OnApply(EffectBase obj)
        {
            characterView.controller.Control(false, "hit_shock", -1);
        }

        protected override void OnTick(EffectBase obj)
        {
        }

        protected override void OnCancel(EffectBase obj)
        {
            // Repeats the key and -1 from OnApply, so this call mirrors that one.
            characterView.controller.Control(true, "hit_shock", -1);
        }
    }
}
