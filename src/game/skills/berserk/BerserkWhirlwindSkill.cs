/*
 * Starts a whirlwind action for the caster's weapon and schedules a timer that drops it after the
 * skill's duration. Both objects are registered with DroppableObjectManager.
 */
using Assets.game.component;
using Assets.game.description.skills;
using Assets.game.manager;
using TalteRel.unityEngine;
using UnityEngine;

namespace Assets.game.skills.berserk
{
    public class BerserkWhirlwindSkill : SkillBase
    {
        /// <summary>
        /// Holds the action from the latest OnUse so End can drop it when the timer fires.
        /// </summary>
        private BerserkWhirlwindAction berserkWhirlwindAction;
        public BerserkWhirlwindSkill(
            character.model.SubCharacter character,
            SkillData skillData
        ) : base(character, skillData)
        {
        }

        public override void OnUse()
        {
            // End is passed as the timer callback; skillData.duration sets when it runs.
            Timer timer = Timer.Create(skillData.duration, End);

            berserkWhirlwindAction = new BerserkWhirlwindAction(character, skillData.weaponData);

            DroppableObjectManager.Add(timer);
            DroppableObjectManager.Add(berserkWhirlwindAction);

            // Initialize runs only after the action has been registered with
            // DroppableObjectManager.
            berserkWhirlwindAction.Initialize();
        }

        private void End()
        {
            // Drops whichever action the field holds at the moment the timer fires.
            berserkWhirlwindAction.Drop();
        }

        public override bool CanUse(bool showWarning = false)
        {
            return true;
        }
    }
}
