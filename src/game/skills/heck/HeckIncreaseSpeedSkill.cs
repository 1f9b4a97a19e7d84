/*
 * Applies every effect listed in the skill data to the owning character, naming the sub-character
 * as the source. The skill reports itself usable at all times.
 */
using Assets.game.character.subCharacter;
using Assets.game.description.effect;
using Assets.game.effect;
using Assets.game.util;
using TalteRel.common.future;
using TalteRel.unityEngine;
using TalteRel.unityEngine.utils;

namespace Assets.game.skills.heck
{
    internal class HeckIncreaseSpeedSkill : SkillBase
    {
        public HeckIncreaseSpeedSkill(character.model.SubCharacter character, description.skills.SkillData skillData) : base(character, skillData)
        {
        }

        public override void OnUse()
        {
            foreach (var effectData in skillData.effectDatas)
            {
                // A fresh CommonCharacterData is built for each effect. An empty effect list makes
                // the skill do nothing.
                EffectUtil.Apply(character.parent, new CommonCharacterData(character), effectData);
            }
        }

        /// <summary>
        /// There is no failure case, so showWarning is ignored.
        /// </summary>
        public override bool CanUse(bool showWarning = false) => true;
    } 
}
