/*
 * Applies each configured effect to the parent character, with a CommonCharacterData for the
 * sub-character as source. Use is never refused.
 */
using Assets.game.character.subCharacter;
using Assets.game.effect;

namespace Assets.game.skills.ninja
{
    public class NinjaSpiritSkill : SkillBase
    {
        public NinjaSpiritSkill(character.model.SubCharacter character, description.skills.SkillData skillData) : base(character, skillData)
        {
        }

        public override void OnUse()
        {
            foreach (var effectData in skillData.effectDatas)
            {
                // Effects apply in list order, and each one gets a new source object.
                EffectUtil.Apply(character.parent, new CommonCharacterData(character), effectData);
            }
        }

        public override bool CanUse(bool showWarning = false) => true;
    } 
}
