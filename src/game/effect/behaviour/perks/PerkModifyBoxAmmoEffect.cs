/*
 * Keeps a running float total under its effect type in effectValues, adding the "power" parameter
 * on apply and subtracting it on cancel.
 */
using System;
using System.Collections.Generic;
using Assets.game.character.model;
using Assets.game.character.subCharacter;

namespace Assets.game.effect.behaviour.perks
{
    public class PerkModifyBoxAmmoEffect : EffectBase
    {
        public PerkModifyBoxAmmoEffect(Character target, CommonCharacterData caster, string type, string addType, Dictionary<string, object> additionParams, string inflictionType, float tickTime) : base(target, caster, type, addType, additionParams, inflictionType, tickTime)
        {
            // Seeded with a float zero only when absent, so stacked copies share one total and the
            // (float) unboxing in apply and cancel finds a float.
            if (!effectValues.ContainsKey(type))
            {
                effectValues[type] = (float)0;
            }
        }

        protected override void OnTick()
        {
            
        }

        protected override void OnApply()
        {
            // Example: copies with power 0.5 and 0.25 give 0.75; cancelling the first leaves 0.25.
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
