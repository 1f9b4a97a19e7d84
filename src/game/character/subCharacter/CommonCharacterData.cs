/*
 * Holds a snapshot of one character's combat numbers (damage, weapon damage, health, layer,
 * effects, skills, weapon and critical flag), together with where it stands and which way it
 * faces. It is built in one of two ways: by copying another snapshot, or by reading from a
 * SubCharacter, its parent, the parent's view and a weapon.
 */
using System.Collections.Generic;
using Assets.game.character.model;
using Assets.game.description.character;
using Assets.game.description.effect;
using Assets.game.description.shooting.weapon;
using Assets.game.description.skills;
using Assets.game.manager;
using Assets.game.shooting.model;
using TalteRel.unityEngine;
using UnityEngine;

namespace Assets.game.character.subCharacter
{
    public class CommonCharacterData
    {
        public int damage;
        public int weaponDamage;

        public int maxHealth;
        public int health;
        public int layer;

        public List<EffectData> passiveEffects;
        public List<EffectData> globalPassiveEffects;
        public List<SkillData> skills;

        public WeaponData weaponData;
        public CharacterData characterData;

        public bool wasCritical;

        public Vector2 point;
        public Vector2 direction;

        /// <summary>
        /// The three lists are new lists, so adding to or removing from them leaves the source's
        /// lists unchanged, though their elements are shared. point and direction are not copied
        /// and stay at Vector2.zero.
        /// </summary>
        public CommonCharacterData(CommonCharacterData copy)
        {
            damage = copy.damage;
            weaponDamage = copy.weaponDamage;
            maxHealth = copy.maxHealth;
            health = copy.health;
            layer = copy.layer;
            passiveEffects = new List<EffectData>(copy.passiveEffects);
            globalPassiveEffects = new List<EffectData>(copy.globalPassiveEffects);
            skills = new List<SkillData>(copy.skills);
            weaponData = copy.weaponData;
            characterData = copy.characterData;
            wasCritical = copy.wasCritical;
        }

        public CommonCharacterData(SubCharacter subCharacter, Weapon altWeapon = null)
        {
            var charView = CharacterManager.GetView(subCharacter.parent);
            // When the parent has no view, point and direction keep their zero defaults.
            if (charView != null)
            {
                point = charView.GetPosition();
                direction = charView.subCharacterView.currentDirection;
            }

            layer = subCharacter.parent.layer;
            damage = subCharacter.parent.GetBaseDamage();
            characterData = subCharacter.characterData;

            // passiveEffects and skills are the characterData lists themselves, not copies, so
            // changing them here changes characterData too.
            passiveEffects = characterData.passiveEffects;
            globalPassiveEffects = subCharacter.parent.globalPassiveEffects;
            skills = characterData.skills;

            // altWeapon wins over the equipped weapon. With neither, weaponData stays null,
            // weaponDamage 0 and wasCritical false.
            if (altWeapon != null)
            {
                weaponData = altWeapon.weaponData;
                weaponDamage = altWeapon.GetDamage();
                wasCritical = altWeapon.wasCritical;
            }
            else
            {
                var weapon = subCharacter.parent.weapons.GetCurrentOrSpecial();
                if (weapon != null)
                {
                    weaponData = weapon.weaponData;
                    weaponDamage = weapon.GetDamage();
                    wasCritical = weapon.wasCritical;
                }
            }

            maxHealth = subCharacter.health.GetMaxHealth();
            health = subCharacter.health.healthAmount;
        }
    }
}
