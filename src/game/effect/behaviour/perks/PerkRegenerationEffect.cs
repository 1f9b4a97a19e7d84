/*
 * On each enemy death, with chance "probability", heals the target by a fixed "amount" and raises
 * REPLENISH_LIFE with that amount. The handler is subscribed on apply and removed on cancel.
 */
using System;
using System.Collections.Generic;
using Assets.game.character.model;
using Assets.game.character.subCharacter;
using Assets.game.common;
using Assets.game.manager;
using Assets.game.util;
using TalteRel.unityEngine;
using UnityEngine;

namespace Assets.game.effect.behaviour.perks
{
    public class PerkRegenerationEffect : EffectBase
    {
        private int amount;
        private float probability;

        public PerkRegenerationEffect(Character target, CommonCharacterData caster, string type, string addType, Dictionary<string, object> additionParams, string inflictionType, float tickTime) : base(target, caster, type, addType, additionParams, inflictionType, tickTime)
        {
        }

        protected override void OnTick()
        {
            
        }

        protected override void OnApply()
        {
            // The parameters are read before subscribing, so the handler never runs with the zero
            // defaults of these fields.
            amount = Convert.ToInt32(additionParams["amount"]);
            probability = Convert.ToSingle(additionParams["probability"]);
            CharacterManager.onEnemyDeath += AnyEnemyDeath;
        }

        private void AnyEnemyDeath(SubCharacter subCharacter)
        {
            if (RandomUtil.Check(probability))
            {
                target.subCharacter.health.Heal(amount);
                // The event carries the configured amount, not a value returned by Heal.
                GEvent.Call(GEventCaterories.REPLENISH_LIFE, amount);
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
