/*
 * Keeps a running float total under its effect type in effectValues, adding the "add_limit"
 * parameter on apply and subtracting it on cancel.
 */
using System;
using System.Collections.Generic;
using Assets.game.character.model;
using Assets.game.character.subCharacter;

namespace Assets.game.effect.behaviour.perks
{
    public class PerkModifyManaLimitEffect : EffectBase
    {
        private float capacity;
        public PerkModifyManaLimitEffect(Character target, CommonCharacterData caster, string type, string addType, Dictionary<string, object> additionParams, string inflictionType, float tickTime) : base(target, caster, type, addType, additionParams, inflictionType, tickTime)
        {
            // Read once in the constructor, so apply and cancel use the same amount and the total
            // returns exactly to where it was.
            capacity = Convert.ToSingle(additionParams["add_limit"]);
            // Seeded with a float zero only when absent, so stacked copies add into one shared
            // total.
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
            // Example: two copies with add_limit 25 give 50; cancelling one leaves 25.
            effectValues[type] = (float) effectValues[type] + capacity;
        }

        protected override void OnCancel()
        {
            effectValues[type] = (float) effectValues[type] - capacity;
        }

        public override bool CanApply()
        {
            return true;
        }
    }
}
