/*
 * Sets the global Player.additionChestProbability to the effect's "probability" parameter while
 * the perk is active, and resets it to zero on cancel.
 */
using System;
using System.Collections.Generic;
using Assets.game.character.model;
using Assets.game.character.subCharacter;

namespace Assets.game.effect.behaviour.perks
{
    public class PerkAdditionChestEffect : EffectBase
    {
        private readonly float probability;
        public PerkAdditionChestEffect(Character target, CommonCharacterData caster, string type, string addType, Dictionary<string, object> additionParams, string inflictionType, float tickTime) : base(target, caster, type, addType, additionParams, inflictionType, tickTime)
        {
            probability = Convert.ToSingle(additionParams["probability"]);
        }

        protected override void OnTick()
        {
            
        }

        protected override void OnApply()
        {
            // Overwrites rather than adds, so a second copy of the perk does not raise the chance,
            // and cancelling either copy clears it to 0.
            Player.additionChestProbability = probability;
        }

        protected override void OnCancel()
        {
            Player.additionChestProbability = 0;
        }

        public override bool CanApply()
        {
            return true;
        }
    }
}
