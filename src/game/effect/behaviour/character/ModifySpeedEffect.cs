/*
 * Combines movement-speed modifiers from several sources: each addType owns one float in
 * effectValues[type], and Calc rewrites type + "_value" from that table after every apply and
 * cancel. Apply takes the value from the "power" parameter, cancel removes the addType entry, and
 * nothing happens per tick.
 */
using System;
using System.Collections.Generic;
using Assets.game.character.model;
using Assets.game.character.subCharacter;



namespace Assets.game.effect.behaviour.character
{
    /// <summary>
    /// Ускоряет/замедляет скорость передвижения персонажа
    /// </summary>
    public class ModifySpeedEffect : EffectBase
    {
        public ModifySpeedEffect(Character target, CommonCharacterData caster, string type, string addType,
            Dictionary<string, object> additionParams,
            string inflictionType, float tickTime) : base(target, caster, type, addType, additionParams, inflictionType,
            tickTime)
        {
            // Existing entries survive because the table is only created when absent.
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
            // Uses only the strongest speed-up and strongest slow-down: {0.2, 0.1, -0.5} gives 0.2
            // + -0.5 = -0.3, so slows of the same sign do not add up.
            effectValues[type + "_value"] = GetMax() + GetMin();
        }

        protected override void OnApply()
        {
            // Applying the same addType again overwrites its entry.
            ToDict(effectValues[type])[addType] = Convert.ToSingle(additionParams["power"]);

            Calc();
        }

        protected override void OnCancel()
        {
            // After removal Calc falls back to the remaining extremes, or 0 if none remain.
            ToDict(effectValues[type]).Remove(addType);
            Calc();
        }

        public override bool CanApply()
        {
            return target.subCharacter.characterData.canApplyEffects && !target.subCharacter.health.died;
        }
    }
}
