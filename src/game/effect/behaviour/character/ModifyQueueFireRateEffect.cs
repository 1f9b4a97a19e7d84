/*
 * Records queue fire-rate modifiers per addType in the table at effectValues[type] and derives one
 * combined value under type + "_value". OnApply puts the float "power" into the table and OnCancel
 * takes this addType out, each then calling Calc so the derived value matches the table; OnTick
 * does nothing.
 */
using System;
using System.Collections.Generic;
using Assets.game.character.model;
using Assets.game.character.subCharacter;
using Assets.game.effect;


namespace Assets.game.effect.behaviour.character
{
    /// <summary>
    /// Ускоряет/замедляет скорострельность перезарядку у персонажа
    /// </summary>
    internal class ModifyQueueFireRateEffect : EffectBase
    {
        public ModifyQueueFireRateEffect(Character target, CommonCharacterData caster, string type, string addType,
            Dictionary<string, object> additionParams,
            string inflictionType, float tickTime) : base(target, caster, type, addType, additionParams, inflictionType,
            tickTime)
        {
            // Leaves an existing table for this type untouched.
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
                // The cast requires a boxed float.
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
            // Picks the top positive and bottom negative entries and adds them: {0.3, -0.1, -0.25}
            // gives 0.3 + -0.25 = 0.05; an empty table yields 0.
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
            // Refuses targets that do not accept effects or are dead.
            return target.subCharacter.characterData.canApplyEffects && !target.subCharacter.health.died;
        }
    }
}
