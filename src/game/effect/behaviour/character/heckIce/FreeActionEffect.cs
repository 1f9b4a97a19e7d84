/*
 * Counts active free-action effects in effectValues[type]: the constructor seeds 0 when absent,
 * each apply adds 1 and each cancel subtracts 1, so two applies and one cancel leave 1.
 */
using Assets.game.character.model;
using Assets.game.character.subCharacter;

namespace Assets.game.effect.behaviour.character.heckIce
{
    public class FreeActionEffect : EffectBase
    {
        public FreeActionEffect(Character target, CommonCharacterData caster, string type, string addType,
            System.Collections.Generic.Dictionary<string, object> additionParams,
            string inflictionType, float tickTime) : base(target, caster, type, addType, additionParams, inflictionType,
            tickTime)
        {
            if (!effectValues.ContainsKey(type))
            {
                // The counter is a boxed int, which the (int) casts in OnApply and OnCancel rely
                // on.
                effectValues[type] = 0;
            }
        }

        protected override void OnCancel()
        {
            // Each cancel must follow an apply, or the count drops below 0.
            effectValues[type] = (int) effectValues[type] - 1;
        }

        protected override void OnTick()
        {
        }

        protected override void OnApply()
        {
            effectValues[type] = (int) effectValues[type] + 1;
        }

        public override bool CanApply()
        {
            return target.subCharacter.characterData.canApplyEffects && !target.subCharacter.health.died;
        }
    }
}
