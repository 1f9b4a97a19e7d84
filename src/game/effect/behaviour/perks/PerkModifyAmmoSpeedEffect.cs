/*
 * Adds the effect named by the "effect" parameter, looked up in DataRepo.effectCollection, to the
 * target's globalPassiveEffects while active, and removes it on cancel.
 */
using System.Collections.Generic;
using Assets.game.character.model;
using Assets.game.character.subCharacter;
using Assets.game.description;

namespace Assets.game.effect.behaviour.perks
{
    public class PerkModifyAmmoSpeedEffect : EffectBase
    {
        public PerkModifyAmmoSpeedEffect(Character target, CommonCharacterData caster, string type, string addType, Dictionary<string, object> additionParams, string inflictionType, float tickTime) : base(target, caster, type, addType, additionParams, inflictionType, tickTime)
        {
        }

        protected override void OnTick()
        {
            
        }

        protected override void OnApply()
        {
            // Cancel looks up the same name again, so removal targets the entry the repository
            // maps that name to at cancel time, which is the one added here as long as the mapping
            // is unchanged.
            target.globalPassiveEffects.Add(DataRepo.effectCollection[(string)additionParams["effect"]]);
        }

        protected override void OnCancel()
        {
            target.globalPassiveEffects.Remove(DataRepo.effectCollection[(string)additionParams["effect"]]);
        }

        public override bool CanApply()
        {
            return true;
        }
    }
}
