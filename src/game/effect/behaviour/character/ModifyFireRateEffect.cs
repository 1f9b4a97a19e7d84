/*
 * Maintains fire-rate modifiers in effectValues[type], one value per addType, and after every
 * apply or cancel recomputes a combined figure stored under type + "_value". Apply inserts the
 * "power" parameter as a float, cancel deletes this addType's entry, and ticks leave everything
 * unchanged.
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
    internal class ModifyFireRateEffect : EffectBase
    {
        public ModifyFireRateEffect(Character target, CommonCharacterData caster, string type, string addType,
            Dictionary<string, object> additionParams,
            string inflictionType, float tickTime) : base(target, caster, type, addType, additionParams, inflictionType,
            tickTime)
        {
            // The table is created only if absent, so entries from other sources stay in place.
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
            // Sum of the highest positive and lowest negative entry; both scans start at 0, so
            // {0.5, -0.1, -0.4} yields 0.5 + -0.4 = 0.1 and an empty table yields 0.
            effectValues[type + "_value"] = GetMax() + GetMin();
        }

        protected override void OnTick()
        {
        }

        protected override void OnApply()
        {
            // The same addType overwrites rather than stacks.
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
