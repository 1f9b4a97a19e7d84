/*
 * Plays a particle effect attached to the owning character's sub-character view, 0.15 units above
 * it with a 0.3 argument, then runs the inherited weapon skill use.
 */
using Assets.game.character;
using Assets.game.character.model;
using Assets.game.description.skills;
using Assets.game.skills.weapon;
using Assets.game.util;
using UnityEngine;

namespace Assets.game.skills.fast
{
    internal class FastWeaponSkill : WeaponSkill
    {
        public FastWeaponSkill(SubCharacter character, SkillData skillData) : base(character, skillData)
        {
        }

        public override void OnUse()
        {
            var view = manager.CharacterManager.GetView(character.parent);
            FXUtil.Create("prefab/particle/Fast_skill+1", 0.3f, Vector2.up * 0.15f, SpriteUtil.LAYER_HIGH_FX, 0, view.subCharacterView.mainObj);
            // Runs after the effect is spawned, so the inherited behaviour is unchanged.
            base.OnUse();
        }
    }
}
