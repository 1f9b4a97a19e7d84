/*
 * Keeps a running float total under its effect type in effectValues, adding the "power" parameter
 * on apply and subtracting it on cancel.
 */
using System;
using Assets.game.character.model;
using Assets.game.character.subCharacter;

namespace Assets.game.effect.behaviour.perks
{
    class PerkModifyHealthPotionEffect : EffectBase
    {
        public PerkModifyHealthPotionEffect(Character target, CommonCharacterData caster, string type, string addType, System.Collections.Generic.Dictionary<string, object> additionParams, string inflictionType, float tickTime) : base(target, caster, type, addType, additionParams, inflictionType, tickTime)
        {
            // Seeded with 0f only when absent, so a later copy keeps the existing sum and the
            // (float) unboxing in apply and cancel finds a float.
            if (!effectValues.ContainsKey(type))
            {
                effectValues[type] = 0f;
            }
        }

        protected override void OnTick()
        {
            
        }

        protected override void OnApply()
        {
            // Example: two copies with power 10 give 20; cancelling one brings the total back to
            // 10.
            effectValues[type] = (float)effectValues[type] + Convert.ToSingle(additionParams["power"]);
        }

        protected override void OnCancel()
        {
            effectValues[type] = (float) effectValues[type] - Convert.ToSingle(additionParams["power"]);
        }

        public override bool CanApply()
        {
            return true;
        }
    }
}
