/*
 * Tracks melee fire-rate modifiers as a map from addType to float inside effectValues[type],
 * republishing their combined result under type + "_value". Each apply writes "power" then calls
 * Calc, and each cancel deletes the addType entry then calls Calc, so the result follows the map
 * after each of these; ticks add nothing.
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
    internal class ModifyFireRateMeleeEffect : EffectBase
    {
        public ModifyFireRateMeleeEffect(Character target, CommonCharacterData caster, string type, string addType,
            Dictionary<string, object> additionParams,
            string inflictionType, float tickTime) : base(target, caster, type, addType, additionParams, inflictionType,
            tickTime)
        {
            // Reuses an existing map for this type instead of replacing it.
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
                // The unboxing cast needs a float, which apply provides via Convert.ToSingle.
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
            // Strongest bonus plus strongest penalty: {0.2, 0.6, -0.3} gives 0.6 + -0.3 = 0.3;
            // with only positives the penalty term stays 0, and an empty map gives 0.
            effectValues[type + "_value"] = GetMax() + GetMin();
        }

        protected override void OnTick()
        {
        }

        protected override void OnApply()
        {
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
