/*
 * On use, each entry in the skill data's effect list is applied to the parent character, with this
 * sub-character wrapped as the source. No condition ever blocks use.
 */
using Assets.game.character.subCharacter;
using Assets.game.description.effect;
using Assets.game.effect;
using Assets.game.util;
using TalteRel.common.future;
using TalteRel.unityEngine;
using TalteRel.unityEngine.utils;

namespace Assets.game.skills.knight
{
    internal class KnightShieldSkill : SkillBase
    {
        public KnightShieldSkill(character.model.SubCharacter character, description.skills.SkillData skillData) : base(character, skillData)
        {
        }

        public override void OnUse()
        {
            foreach (var effectData in skillData.effectDatas)
            {
                // Every effect gets its own CommonCharacterData instance. With no effects listed,
                // nothing happens.
                EffectUtil.Apply(character.parent, new CommonCharacterData(character), effectData);
            }
        }

        /// <summary>
        /// Always true, so no warning is ever shown.
        /// </summary>
        public override bool CanUse(bool showWarning = false) => true;
    } 
}
