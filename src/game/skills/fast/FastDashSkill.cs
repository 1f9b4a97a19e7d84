/*
 * Applies all of the skill's effects to the caster's parent character. CanUse never refuses.
 */
using Assets.game.character.subCharacter;
using Assets.game.description.skills;
using Assets.game.effect;

namespace Assets.game.skills.fast
{
    public class FastDashSkill : SkillBase
    {
        public FastDashSkill(
            character.model.SubCharacter character,
            SkillData skillData
        ) : base(character, skillData)
        {
        }

        public override void OnUse()
        {
            // Each entry is applied in order with a new CommonCharacterData; an empty effect list
            // leaves the character unchanged.
            foreach (var effect in skillData.effectDatas)
            {
                EffectUtil.Apply(character.parent, caster: new CommonCharacterData(character), effectData: effect);
            }
        }

        public override bool CanUse(bool showWarning = false)
        {
            return true;
        }
    }
}
