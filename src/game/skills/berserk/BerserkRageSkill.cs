/*
 * Applies every effect in the skill's data to the caster's parent character. CanUse always returns
 * true, so any cooldown or cost checks happen elsewhere, if at all.
 */
using Assets.game.character.subCharacter;
using Assets.game.description.skills;
using Assets.game.effect;

namespace Assets.game.skills.berserk
{
    internal class BerserkRageSkill : SkillBase
    {
        public BerserkRageSkill(
            character.model.SubCharacter character,
            SkillData skillData
        ) : base(character, skillData)
        {
        }

        public override void OnUse()
        {
            // Effects are applied in list order, one EffectUtil.Apply call each; an empty list
            // makes the skill do nothing.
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
