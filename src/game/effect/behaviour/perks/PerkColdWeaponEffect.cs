/*
 * Marks this effect type as present in effectValues with the value true while applied, and removes
 * the entry on cancel; the flag carries no amount.
 */
using System.Collections.Generic;
using Assets.game.character.model;
using Assets.game.character.subCharacter;

namespace Assets.game.effect.behaviour.perks
{
    public class PerkColdWeaponEffect : EffectBase
    {
        public PerkColdWeaponEffect(Character target, CommonCharacterData caster, string type, string addType, Dictionary<string, object> additionParams, string inflictionType, float tickTime) : base(target, caster, type, addType, additionParams, inflictionType, tickTime)
        {
        }

        protected override void OnTick()
        {
            
        }

        protected override void OnApply()
        {
            // Keyed by this effect's own type string, the same key OnCancel removes, so code
            // elsewhere can test for the key rather than read a number.
            effectValues.Add(this.type, true);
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
