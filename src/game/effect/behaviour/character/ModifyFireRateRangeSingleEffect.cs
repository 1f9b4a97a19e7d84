/*
 * Holds single-shot ranged fire-rate modifiers in effectValues[type], one float per addType, and
 * sets type + "_value" to the largest positive entry plus the most negative one. Apply stores the
 * "power" parameter and cancel drops this addType, each recomputing through Calc; ticks are
 * no-ops.
 */
using System;
using System.Collections.Generic;
using Assets.game.character.model;
using Assets.game.character.subCharacter;


namespace Assets.game.effect.behaviour.character
{
    /// <summary>
    /// Ускоряет/замедляет скорострельность перезарядку у персонажа
    /// </summary>
    internal class ModifyFireRateRangeSingleEffect : EffectBase
    {
        public ModifyFireRateRangeSingleEffect(Character target, CommonCharacterData caster, string type,
            string addType, Dictionary<string, object> additionParams,
            string inflictionType, float tickTime) : base(target, caster, type, addType, additionParams, inflictionType,
            tickTime)
        {
            // Only created when missing, so a table already holding other entries is left intact.
            if (!effectValues.ContainsKey(type))
            {
                effectValues.Add(type, new Dictionary<string, object>());
            }
        }

        float GetMax()
        {
            float max = 0;

            var list = ToDict(effectValues[type]);

            foreach (var pair in list)
            {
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
            // Both scans start at 0, so one sign alone still works: {0.4, 0.2} gives 0.4 + 0 =
            // 0.4, and {-0.5, -0.1} gives 0 + -0.5 = -0.5.
            effectValues[type + "_value"] = GetMax() + GetMin();
        }

        protected override void OnTick()
        {
        }

        protected override void OnApply()
        {
            // Writing by key means a repeat apply with the same addType replaces, not adds.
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
