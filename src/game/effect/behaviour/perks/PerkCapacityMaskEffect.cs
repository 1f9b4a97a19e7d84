/*
 * Raises the target's subCharacters.additionCapacity by one while active and lowers it by one on
 * cancel.
 */
using System.Collections.Generic;
using Assets.game.character.model;
using Assets.game.character.subCharacter;

namespace Assets.game.effect.behaviour.perks
{
    public class PerkCapacityMaskEffect : EffectBase
    {
        public PerkCapacityMaskEffect(Character target, CommonCharacterData caster, string type, string addType, Dictionary<string, object> additionParams, string inflictionType, float tickTime) : base(target, caster, type, addType, additionParams, inflictionType, tickTime)
        {
        }

        protected override void OnTick()
        {

        }

        protected override void OnApply()
        {
            // Increments rather than assigns, so each applied copy adds one slot, and the matching
            // decrement keeps the count balanced as copies are cancelled.
            target.subCharacters.additionCapacity += 1;
        }

        protected override void OnCancel()
        {
            target.subCharacters.additionCapacity -= 1;
        }

        public override bool CanApply()
        {
            return true;
        }
    }
}
