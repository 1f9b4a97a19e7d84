/*
 * Grants a temporary resist for the effect's lifetime: apply adds a "resist" effect keyed
 * "knight_shield_additition", with resist_type "any" and power 1, using this effect's own tick
 * count and tick time; tick and cancel do nothing.
 */
using System.Collections.Generic;
using Assets.game.character.model;
using Assets.game.character.subCharacter;



namespace Assets.game.effect.behaviour.character.knight
{
    internal class KnightShieldEffect : EffectBase
    {
        public KnightShieldEffect(Character target, CommonCharacterData caster, string type, string addType,
            Dictionary<string, object> additionParams,
            string inflictionType, float tickTime) : base(target, caster, type, addType, additionParams, inflictionType,
            tickTime)
        {
        }

        protected override void OnTick()
        {
        }

        protected override void OnApply()
        {
            EffectUtil.ApplyTemporary(target, caster, "resist", "knight_shield_additition", effectData.ticksCount,
                effectData.tickTime, "resist_type", "any", "power", 1);
        }

        /// <summary>
        /// Nothing is removed here; the resist's span rests on the duration handed to
        /// ApplyTemporary in OnApply.
        /// </summary>
        protected override void OnCancel()
        {
        }

        public override bool CanApply()
        {
            return target.subCharacter.characterData.canApplyEffects && !target.subCharacter.health.died;
        }
    }
}
