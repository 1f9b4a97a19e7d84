/*
 * Stores the "power" parameter as an integer under the effect type in effectValues while applied,
 * and removes it on cancel.
 */
using System;
using System.Collections.Generic;
using Assets.game.character.model;
using Assets.game.character.subCharacter;

namespace Assets.game.effect.behaviour.perks
{
    class PerkLuckyEffect : EffectBase
    {
        public PerkLuckyEffect(Character target, CommonCharacterData caster, string type, string addType, Dictionary<string, object> additionParams, string inflictionType, float tickTime) : base(target, caster, type, addType, additionParams, inflictionType, tickTime)
        {
        }

        protected override void OnTick()
        {
            
        }

        protected override void OnApply()
        {
            // Convert.ToInt32 rounds a double or float power to the nearest integer, with halves
            // going to the even neighbour (2.5 becomes 2), so readers of this key get an int.
            effectValues.Add(type, Convert.ToInt32(additionParams["power"]));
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
