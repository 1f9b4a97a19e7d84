/*
 * Restores the target to full health each time it enters a level, but only while Player.progress
 * is above zero.
 */
using System.Collections.Generic;
using Assets.game.character.subCharacter;
using Assets.game.character.model;

namespace Assets.game.effect.behaviour.perks
{
    public class PerkAmbulanceEffect : EffectBase
    {
        public PerkAmbulanceEffect(Character target, CommonCharacterData caster, string type, string addType, Dictionary<string, object> additionParams, string inflictionType, float tickTime) : base(target, caster, type, addType, additionParams, inflictionType, tickTime)
        {
        }

        protected override void OnTick()
        {

        }

        protected override void OnApply()
        {
            // The heal runs inside the level-entry callback, not on tick; OnCancel removes the
            // same handler.
            target.onEnterLevel += OnEnterLevel;
        }

        private void OnEnterLevel()
        {
            if (Player.progress > 0)
            {
                // Sets health straight to the maximum with damage type "heal", rather than adding
                // a fixed amount.
                target.subCharacter.health.SetHealth(target.subCharacter.health.GetMaxHealth(), "heal");
            }
        }

        protected override void OnCancel()
        {
            target.onEnterLevel -= OnEnterLevel;
        }

        public override bool CanApply()
        {
            return true;
        }
    }
}
