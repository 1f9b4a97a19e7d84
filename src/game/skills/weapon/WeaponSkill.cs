using Assets.game.character.model;
using Assets.game.description.skills;
using Assets.game.manager;

namespace Assets.game.skills.weapon {
    /// <summary>
    /// Fires the skill's own weapon from the character's hand.
    /// </summary>
    public class WeaponSkill : SkillBase {
        public WeaponSkill(SubCharacter character, SkillData skillData) : base(character, skillData) {
        }

        public override void OnUse() {
            // Uses the weapon in the skill's data, not the one the character holds.
            var action = new ShootingSkillAction(character, skillData.weaponData);
            DroppableObjectManager.Add(action);
            action.Initialize();
        }

        public override bool CanUse(bool showWarning = false) {
            // Always usable; showWarning is ignored.
            return true;
        }
    }
}
