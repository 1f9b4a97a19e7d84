/*
 * Applies each effect in the skill data to the caster's parent character. CanUse always permits
 * use.
 */
using Assets.game.character.subCharacter;
using Assets.game.description.skills;
using Assets.game.effect;

namespace Assets.game.skills.effect
{
    internal class AddEffectSkill : SkillBase
    {
        public AddEffectSkill(
            character.model.SubCharacter character,
            SkillData skillData
        ) : base(character, skillData)
        {
        }

        public override void OnUse()
        {
            // One EffectUtil.Apply call per entry, in list order; two entries mean two calls, each
            // with a fresh caster record.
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
