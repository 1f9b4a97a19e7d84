/*
 * Keeps accuracy modifiers in a table at effectValues[type], one entry per addType, and
 * republishes one combined figure under type + "_value" whenever the table changes. OnApply stores
 * this effect's "power" and OnCancel removes it, each followed by Calc, so the figure tracks the
 * entries present after each call; ticks do nothing.
 */
using System;
using System.Collections.Generic;
using Assets.game.character.model;
using Assets.game.character.subCharacter;
using Assets.game.common;
using Assets.game.description;
using Assets.game.description.effect;
using Assets.game.effect;


namespace Assets.game.effect.behaviour.character
{
    public class ModifyAccuracyEffect : EffectBase
    {
        public ModifyAccuracyEffect(Character target, CommonCharacterData caster, string type, string addType,
            Dictionary<string, object> additionParams,
            string inflictionType, float tickTime) : base(target, caster, type, addType, additionParams, inflictionType,
            tickTime)
        {
            if (!effectValues.ContainsKey(type))
            {
                effectValues.Add(type, new Dictionary<string, object>());
            }
        }

        protected override void OnTick()
        {
        }

        float GetMax()
        {
            float max = 0;

            var list = ToDict(effectValues[type]);

            foreach (var pair in list)
            {
                // The unboxing cast needs a boxed float, which OnApply writes.
                float value = (float) pair.Value;

                if (max < value) max = value;
            }

            return max;
        }

        float GetMin()
        {
            float min = 0;

            var list = ToDict(effectValues[type]);

            foreach (var pair in list)
            {
                float value = (float) pair.Value;

                if (min > value) min = value;
            }

            return min;
        }

        private void Calc()
        {
            // Only the largest positive and the most negative entry count, since both scans start
            // at 0: {0.3, 0.1, -0.2} gives 0.3 + -0.2 = 0.1, and an empty table gives 0.
            effectValues[type + "_value"] = GetMax() + GetMin();
        }
        
        
        protected override void OnApply()
        {
            // Reapplying with the same addType overwrites that entry instead of stacking.
            ToDict(effectValues[type])[addType] = Convert.ToSingle(additionParams["power"]);

            Calc();
        }

        protected override void OnCancel()
        {
            ToDict(effectValues[type]).Remove(addType);
            Calc();
        }

        public override bool CanApply()
        {
            return target.subCharacter.characterData.canApplyEffects && !target.subCharacter.health.died;
        }
    }
}
