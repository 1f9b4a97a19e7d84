/*
 * Applies the first entry of the skill's effect list to the caster's own parent character, then
 * the second entry to every living character on the enemy collider layer within 1.6 units of that
 * parent. CanUse always returns true.
 */
using Assets.game.character;
using Assets.game.character.controller.ai;
using Assets.game.character.subCharacter;
using Assets.game.description.skills;
using Assets.game.effect;

namespace Assets.game.skills.beholder
{
    public class BeholderSlowAreaSkill : SkillBase
    {
        public BeholderSlowAreaSkill(
            character.model.SubCharacter character,
            SkillData skillData
        ) : base(character, skillData)
        {
        }

        public override void OnUse()
        {
            var view = manager.CharacterManager.GetView(character.parent);
            // effectDatas[0] goes to the caster itself. Indexing requires at least two entries in
            // effectDatas, or this line or the loop below throws.
            EffectUtil.Apply(character.parent, caster: new CommonCharacterData(character), effectData: skillData.effectDatas[0]);
            // The search is centred on the parent's view position, which is looked up once before
            // the loop.
            foreach (CharacterView other in AIUtils.GetAllNearWithHealth(view.GetPosition(), 1.6f, layers: new[] { Layers.ENEMY_COLLIDER } ))
            {
                // A new caster record is built for every hit target.
                EffectUtil.Apply(other.character, caster: new CommonCharacterData(character), effectData: skillData.effectDatas[1]);
            }
        }

        public override bool CanUse(bool showWarning = false)
        {
            return true;
        }
    }
}
