/*
 * Carrier for the slowing aura: its apply, tick and cancel hooks are empty, and
 * DecreaseSpeedAuraEffectView does the per-tick work of finding and slowing nearby characters.
 */
using Assets.game.character.model;
using Assets.game.character.subCharacter;
using Assets.game.effect;

namespace Assets.game.effect.behaviour.character.heckIce
{
    internal class DecreaseSpeedAuraEffect : EffectBase
    {
        public DecreaseSpeedAuraEffect(Character target, CommonCharacterData caster, string type, string addType,
            System.Collections.Generic.Dictionary<string, object> additionParams,
            string inflictionType, float tickTime) : base(target, caster, type, addType, additionParams, inflictionType,
            tickTime)
        {
        }

        protected override void OnCancel()
        {
        }

        protected override void OnTick()
        {
        }

        protected override void OnApply()
        {
        }

        public override bool CanApply()
        {
            // Requires a living target that accepts effects and is not a construct; all three must
            // hold for the aura to attach.
            return target.subCharacter.characterData.canApplyEffects && !target.subCharacter.health.died
                   && !target.subCharacter.characterData.construct;
        }
    }
}
