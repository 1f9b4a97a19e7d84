/*
 * Applies each configured effect to the caster's own parent character. CanUse returns true
 * unconditionally.
 */
using Assets.game.character.subCharacter;
using Assets.game.description.skills;
using Assets.game.effect;

namespace Assets.game.skills.fast
{
    public class FastRecoilSkill : SkillBase
    {
        public FastRecoilSkill(
            character.model.SubCharacter character,
            SkillData skillData
        ) : base(character, skillData)
        {
        }

        public override void OnUse()
        {
            // The loop makes one EffectUtil.Apply call per effect entry, in order. A skill with no
            // effect entries has no result.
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
