/*
 * Stores the "capacity" parameter under its effect type in effectValues while applied, and removes
 * the entry on cancel.
 */
using System;
using System.Collections.Generic;
using Assets.game.character.model;
using Assets.game.character.subCharacter;

namespace Assets.game.effect.behaviour.perks
{
    public class PerkIncreaseAmmoCapacityEffect : EffectBase
    {
        public PerkIncreaseAmmoCapacityEffect(Character target, CommonCharacterData caster, string type, string addType, Dictionary<string, object> additionParams, string inflictionType, float tickTime) : base(target, caster, type, addType, additionParams, inflictionType, tickTime)
        {
        }

        protected override void OnTick()
        {

        }

        protected override void OnApply()
        {
            // Only the first copy writes the value. A later copy with another capacity leaves it
            // unchanged, and cancelling any copy removes the entry for all of them.
            if (!effectValues.ContainsKey(this.type))
            {
                effectValues[this.type] = Convert.ToSingle(additionParams["capacity"]);
            }
        }

        protected override void OnCancel()
        {
            effectValues.Remove(this.type);
        }

        public override bool CanApply()
        {
            return true;
        }
    }
}
