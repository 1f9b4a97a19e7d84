/*
 * On each enemy death, with chance "probability", refills part of the target's current weapon ammo
 * and raises a REPLENISH_AMMO game event. The amount is the weapon's ammoAmount scaled by "value"
 * and truncated to an integer, with a floor of one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.game.character.model;
using Assets.game.character.subCharacter;
using Assets.game.manager;
using Assets.game.util;
using TalteRel.unityEngine;
using UnityEngine;

namespace Assets.game.effect.behaviour.perks
{
    public class PerkAmmoBackAfterKillEffect : EffectBase
    {
        private readonly float probability;
        private readonly float value;
        public PerkAmmoBackAfterKillEffect(Character target, CommonCharacterData caster, string type, string addType, Dictionary<string, object> additionParams, string inflictionType, float tickTime) : base(target, caster, type, addType, additionParams, inflictionType, tickTime)
        {
            probability = Convert.ToSingle(additionParams["probability"]);
            value = Convert.ToSingle(additionParams["value"]);
        }

        protected override void OnTick()
        {
            
        }

        protected override void OnApply()
        {
            // This is a static event, so OnCancel has to remove the same handler; otherwise
            // refills would keep happening after the perk is gone.
            CharacterManager.onEnemyDeath += AnyEnemyDeath;
        }

        private void AnyEnemyDeath(SubCharacter obj)
        {
            if (RandomUtil.Check(probability))
            {
                // Example: ammoAmount 30 with value 0.1 gives 3 rounds. ammoAmount 5 with value
                // 0.1 gives 0.5, which truncates to 0, so Math.Max raises it to 1.
                int additional = (int)(target.weapons.current.weaponData.ammoAmount * value);
                target.weapons.current.AddAmmo(Math.Max(1, additional));
                GEvent.Call(GEventCaterories.REPLENISH_AMMO, null);
            }
        }

        protected override void OnCancel()
        {
            CharacterManager.onEnemyDeath -= AnyEnemyDeath;
        }

        public override bool CanApply()
        {
            return true;
        }
    }
}
