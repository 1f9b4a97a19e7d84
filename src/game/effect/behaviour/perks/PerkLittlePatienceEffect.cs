/*
 * Sets Player.additionSelectCount to 2 when the effect is applied, but only if it is currently 0.
 */
using System.Collections.Generic;
using Assets.game.character.model;
using Assets.game.character.subCharacter;

namespace Assets.game.effect.behaviour.perks
{
    class PerkLittlePatienceEffect : EffectBase
    {
        public PerkLittlePatienceEffect(Character target, CommonCharacterData caster, string type, string addType, Dictionary<string, object> additionParams, string inflictionType, float tickTime) : base(target, caster, type, addType, additionParams, inflictionType, tickTime)
        {
        }

        protected override void OnTick()
        {
            
        }

        protected override void OnApply()
        {
            // A nonzero count is left as it is, so applying while one is pending does not reset
            // it; OnCancel leaves the count untouched.
            if (Player.additionSelectCount == 0)
            {
                Player.additionSelectCount = 2;
            }
        }

        protected override void OnCancel()
        {
            
        }

        public override bool CanApply()
        {
            return true;
        }
    }
}
