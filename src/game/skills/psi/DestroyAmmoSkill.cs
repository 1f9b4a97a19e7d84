/*
 * Skill that clears projectiles around its user. Each use places a DestroyAmmoDroppable at the
 * character's position with a fixed range of 5 units.
 */
using Assets.game.character.model;
using Assets.game.description.skills;
using Assets.game.manager;
using TalteRel.unityEngine;
using UnityEngine;

namespace Assets.game.skills.psi {
    class DestroyAmmoSkill : SkillBase {
        float range = 5;

        public DestroyAmmoSkill(SubCharacter character, SkillData skillData) : base(character, skillData) {
        }

        public override void OnUse() {
            var characterView = CharacterManager.GetView(character.parent);
            Vector2 position = characterView.GetPosition();
            // Passing the character's own layer spares ammo fired from that layer.
            var droppableElementObject = new DestroyAmmoDroppable(position, range, characterView.character.layer);
            DroppableObjectManager.Add(droppableElementObject);
        }

        public override bool CanUse(bool showWarning = false) {
            return true;
        }
    }
}
