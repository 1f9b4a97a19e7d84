/*
 * Triggers the spider explosion by handing a new ExplodeSpiderService for this character to the
 * droppable-object manager. Use is refused while SkillStatesService counts zero spiders, and on
 * request the refusal is explained with floating text.
 */
using System;
using Assets.game.character;
using Assets.game.character.subCharacter;
using Assets.game.common.locale;
using Assets.game.component.text;
using Assets.game.util;
using TalteRel.common.future;
using TalteRel.unityEngine.utils;
using Pathfinding;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Assets.game.skills.spiderGirl
{
    internal class ExplodeSpidersSkill : SkillBase
    {
        public ExplodeSpidersSkill(character.model.SubCharacter character, description.skills.SkillData skillData) : base(character, skillData)
        {
        }

        public override void OnUse()
        {
            var service = new ExplodeSpiderService(character);
            manager.DroppableObjectManager.Add(service);
        }

        public override bool CanUse(bool showWarning = false)
        {
            // With zero spiders there is nothing to explode, so the skill is blocked.
            if (SkillStatesService.spidersCount == 0)
            {
                // Only callers that ask for a warning get it, so silent availability checks stay
                // invisible.
                if (showWarning)
                {
                    var charView = manager.CharacterManager.GetView(character.parent);
                    // The localized summon_spider text floats in white at the character's
                    // position.
                    FloatingTextUtil.Create(Locale.GetString("summon_spider"), Color.white, 200, 1f, charView.GetPosition());
                }

                return false;
            }
            return true;
        }
    }
}
