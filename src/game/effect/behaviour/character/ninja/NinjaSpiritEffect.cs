/*
 * Applies a temporary "resist" effect keyed "ninja_spirit_additition", with resist_type "any" and
 * power 1, lasting this effect's tick count and tick time; nothing else happens on tick or cancel.
 */
using System.Collections.Generic;
using Assets.game.character.model;
using Assets.game.character.subCharacter;


namespace Assets.game.effect.behaviour.character.ninja
{
    internal class NinjaSpiritEffect : EffectBase
    {
        public NinjaSpiritEffect(Character target, CommonCharacterData caster, string type, string addType,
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
            // The resist's end relies on the duration given here, since OnCancel removes nothing.
            EffectUtil.ApplyTemporary(target, caster, "resist", "ninja_spirit_additition", effectData.ticksCount,
                effectData.tickTime, "resist_type", "any", "power", 1);
        }

        protected override void OnCancel()
        {
        }

        public override bool CanApply()
        {
            // Only living targets that accept effects.
            return target.subCharacter.characterData.canApplyEffects && !target.subCharacter.health.died;
        }
    }
}
