/*
 * Using the skill finds the owning character's view and hands the droppable object manager a new
 * shield built from that view's facing, its position and the skill's duration.
 */
using Assets.game.character.model;
using Assets.game.description.skills;
using Assets.game.manager;

namespace Assets.game.skills.swat {
    /// <summary>
    /// Puts a shield in front of the character for the skill's duration.
    /// </summary>
    public class SwatShieldSkill : SkillBase {
        public SwatShieldSkill(SubCharacter character, SkillData skillData) : base(character, skillData) {
        }

        public override void OnUse() {
            // The view is looked up by the parent character, not by the sub-character that owns
            // the skill.
            var view = CharacterManager.GetView(character.parent);
            DroppableObjectManager.Add(new SwatShieldObject(view.subCharacterView.currentDirection, view.GetPosition(), skillData.duration));
        }

        public override bool CanUse(bool showWarning = false) {
            // Use is never refused here, so showWarning has no effect.
            return true;
        }
    }
}
