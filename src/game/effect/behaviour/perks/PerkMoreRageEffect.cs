/*
 * Stores the "power" parameter as a float under the effect type in effectValues while applied, and
 * removes the entry on cancel.
 */
using System;
using System.Collections.Generic;
using Assets.game.character.model;
using Assets.game.character.subCharacter;

namespace Assets.game.effect.behaviour.perks
{
    class PerkMoreRageEffect : EffectBase
    {
        public PerkMoreRageEffect(Character target, CommonCharacterData caster, string type, string addType, Dictionary<string, object> additionParams, string inflictionType, float tickTime) : base(target, caster, type, addType, additionParams, inflictionType, tickTime)
        {
        }

        protected override void OnTick()
        {
            
        }

        protected override void OnApply()
        {
            // Written with Add, not accumulated, so the entry holds only this copy's power, and
            // cancel drops it entirely rather than subtracting.
            effectValues.Add(type, Convert.ToSingle(additionParams["power"]));
        }

        protected override void OnCancel()
        {
            effectValues.Remove(type);
        }

        public override bool CanApply()
        {
            return true;
        }
    }
}
