/*
 * Deals one burst of damage on apply that falls off with distance from the explosion's start
 * point, with a floor set by "limit_power". Both the full damage and the floor scale with the
 * caster's weaponDamage. CanApply accepts only living characters that allow effects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.game.character.model;
using Assets.game.character.subCharacter;

namespace Assets.game.effect.behaviour.temporary
{
    public class ExplosionEffect : EffectBase
    {
        public ExplosionEffect(Character target, CommonCharacterData caster, string type, string addType, Dictionary<string, object> additionParams, string inflictionType, float tickTime) : base(target, caster, type, addType, additionParams, inflictionType, tickTime)
        {
        }

        protected override void OnTick()
        {
            
        }

        protected override void OnApply()
        {
            int power = (int) (Convert.ToSingle(additionParams["power"]) * caster.weaponDamage);
            string type = (string) additionParams["type"];
            float distance = Convert.ToSingle(additionParams["_distanceFromStartPoint"]);
            float distanceMAX = Convert.ToSingle(additionParams["distance"]);
            float limitPower = Convert.ToSingle(additionParams["limit_power"]);
            // Example: power 2 with weaponDamage 10 gives 20. At distance 3 of a maximum of 6 the
            // falloff gives 10, and limit_power 0.5 sets the floor at 5, so 10 damage is dealt.
            // Beyond the maximum distance the falloff turns negative and the floor applies.
            float p = Math.Max((1f - (distance / distanceMAX)) * power, limitPower * caster.weaponDamage);
            target.subCharacter.health.Injure((int)p, type);
        }

        protected override void OnCancel()
        {
            
        }

        public override bool CanApply()
        {
            return target.subCharacter.characterData.canApplyEffects && !target.subCharacter.health.died;
        }
    }
}
