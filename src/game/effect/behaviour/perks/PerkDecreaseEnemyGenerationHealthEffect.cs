/*
 * Keeps a running float total under its effect type in effectValues, adding the "power" parameter
 * on apply and subtracting it on cancel.
 */
using System;
using Assets.game.character.model;
using Assets.game.character.subCharacter;

namespace Assets.game.effect.behaviour.perks
{
    public class PerkDecreaseEnemyGenerationHealthEffect : EffectBase
    {
        public PerkDecreaseEnemyGenerationHealthEffect(Character target, CommonCharacterData caster, string type, string addType, System.Collections.Generic.Dictionary<string, object> additionParams, string inflictionType, float tickTime) : base(target, caster, type, addType, additionParams, inflictionType, tickTime)
        {
            // Seeds the total with 0.0f only when absent, so a later copy does not wipe the sum
            // built by earlier ones; it must be a float because apply and cancel unbox it with
            // (float).
            if (!this.effectValues.ContainsKey(type))
            {
                this.effectValues[type] = 0.0f;
            }
        }

        protected override void OnTick()
        {
        }

        protected override void OnApply()
        {
            // Example: two copies with power 0.2 give 0.4; cancelling one returns the total to
            // 0.2.
            this.effectValues[this.type] = (float)this.effectValues[this.type] + Convert.ToSingle(additionParams["power"]);
        }

        protected override void OnCancel()
        {
            this.effectValues[this.type] = (float)this.effectValues[this.type] - Convert.ToSingle(additionParams["power"]);
        }

        public override bool CanApply()
        {
            return true;
        }
    }
}
