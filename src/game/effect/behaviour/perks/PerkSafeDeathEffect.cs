/*
 * Once per level, keeps the initial sub-character from dying. When a health change brings it to
 * zero or below, health is set to 10, the target gets a temporary "resist" effect, and
 * REPLENISH_LIFE is raised. The charge flag is set on each level entry and spent on the first
 * save. Health-change listening follows the current sub-character by subscribing on equip and
 * unsubscribing on unequip.
 */
using System.Collections.Generic;
using Assets.game.character.model;
using Assets.game.character.subCharacter;
using Assets.game.common;
using TalteRel.unityEngine;

namespace Assets.game.effect.behaviour.perks
{
    public class PerkSafeDeathEffect : EffectBase
    {
        /// <summary>
        /// False until the first level entry, so no save can happen before the target has entered a
        /// level.
        /// </summary>
        private bool charge;
        public PerkSafeDeathEffect(Character target, CommonCharacterData caster, string type, string addType, Dictionary<string, object> additionParams, string inflictionType, float tickTime) : base(target, caster, type, addType, additionParams, inflictionType, tickTime)
        {
            if (!effectValues.ContainsKey(type))
            {
                effectValues[type] = 0;
            }
        }

        protected override void OnTick()
        {
            
        }

        protected override void OnApply()
        {
            if (target.subCharacter != null)
            {
                target.subCharacter.health.onHealthChange += OnHealthChange;
            }
            target.subCharacters.onEquipItem += OnEquipItem;
            target.subCharacters.onUnEquipItem += OnUnEquipItem;
            target.onEnterLevel += OnEnterLevel;
        }

        private void OnEquipItem(SubCharacter subCharacter)
        {
            target.subCharacter.health.onHealthChange += OnHealthChange;
        }

        private void OnUnEquipItem(SubCharacter obj)
        {
            target.subCharacter.health.onHealthChange -= OnHealthChange;
        }

        private void OnHealthChange(SubCharacter obj, int oldHealth, int newHealth, string damageType, bool critical)
        {
            // All three must hold: the changed sub-character is the initial one, a charge is left,
            // and the new health is 0 or less; a hit that leaves more than 0 does not spend the
            // charge.
            if (obj.initial && charge && newHealth <= 0)
            {
                obj.health.SetHealth(10, "heal");
                charge = false;
                // The resist is given power 1 on resist type "any", with the target's own
                // sub-character as caster.
                EffectUtil.ApplyTemporary(target, new CommonCharacterData(target.subCharacter, null), "resist", "all", 3, 1f, new object[]{"power", 1, "resist_type", "any"});
                GEvent.Call(GEventCaterories.REPLENISH_LIFE, 10);
            }
        }

        private void OnEnterLevel()
        {
            charge = true;
        }

        protected override void OnCancel()
        {
            target.subCharacters.onEquipItem -= OnEquipItem;
            target.subCharacters.onUnEquipItem -= OnUnEquipItem;
            target.onEnterLevel -= OnEnterLevel;
        }

        public override bool CanApply()
        {
            return true;
        }
    }
}
