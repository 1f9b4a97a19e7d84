/*
 * Gives the character a one-off 2D physics impulse from the effect's direction and strength
 * parameters, then calls its controller with false for the effect's full span.
 */
using UnityEngine;
using Assets.game.character;
using Assets.game.effect;
using System;

namespace Assets.game.factory
{
    public class ImpulseEffectView : EffectViewBase
    {
        public ImpulseEffectView(EffectBase effect, CharacterView characterView)
            : base(effect, characterView)
        {
        }

        protected override void OnApply(EffectBase obj)
        {
            var direction = (Vector2)effect.additionParams["direction"];

            // Normalizing lets the impulse value alone set the force size.
            characterView.rigidBodyBehaviour.AddForce(
                direction.normalized * Convert.ToSingle(effect.additionParams["impulse"]),
                ForceMode2D.Impulse
            );

            // The span is tickTime times ticksCount, e.g. 0.5 × 4 = 2.
            characterView.controller.Control(false, "impulse", (effect.tickTime * effect.ticksCount));

        }

        protected override void OnTick(EffectBase obj)
        {
        }

        protected override void OnCancel(EffectBase obj)
        {
        }
    }
}
