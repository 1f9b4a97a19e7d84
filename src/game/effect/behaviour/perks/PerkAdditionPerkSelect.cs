/*
 * Turns on the global Player.additionPerkSelect flag by setting it to 1 while the effect is
 * active, and sets it back to 0 on cancel.
 */
using System.Collections.Generic;
using Assets.game.character.model;
using Assets.game.character.subCharacter;

namespace Assets.game.effect.behaviour.perks
{
    public class PerkAdditionPerkSelect : EffectBase
    {
        public PerkAdditionPerkSelect(Character target, CommonCharacterData caster, string type, string addType, Dictionary<string, object> additionParams, string inflictionType, float tickTime) : base(target, caster, type, addType, additionParams, inflictionType, tickTime)
        {
        }

        protected override void OnTick()
        {

        }

        protected override void OnApply()
        {
            // Assigned, not incremented, so stacking copies leaves it at 1, and cancelling any one
            // copy turns it off.
            Player.additionPerkSelect = 1;
        }

        protected override void OnCancel()
        {
            Player.additionPerkSelect = 0;
        }

        public override bool CanApply()
        {
            return true;
        }
    }
}
