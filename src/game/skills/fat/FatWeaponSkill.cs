/*
 * Adds a short particle effect, parented to the caster's sub-character view and raised 0.15 units,
 * before running the inherited weapon skill use logic unchanged.
 */
using System;
using Assets.game.character;
using Assets.game.character.model;
using Assets.game.description.skills;
using Assets.game.skills.weapon;
using Assets.game.util;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Assets.game.skills.fat
{
    internal class FatWeaponSkill : WeaponSkill
    {
        public FatWeaponSkill(SubCharacter character, SkillData skillData) : base(character, skillData)
        {
        }

        public override void OnUse()
        {
            // The view is looked up through the parent character, since the manager keys views by
            // the parent rather than by the sub-character.
            var view = manager.CharacterManager.GetView(character.parent);
            FXUtil.Create("prefab/particle/fat_skill+1", 0.3f, Vector2.up * 0.15f, SpriteUtil.LAYER_HIGH_FX, 0, view.subCharacterView.mainObj);
            base.OnUse();
        }
    }
}
