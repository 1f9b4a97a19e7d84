/*
 * Adds every configured effect to each living character on the enemy collider layer within 5 units
 * of the caster. It calls each target's effect list directly rather than going through EffectUtil.
 */
using Assets.game.character;
using Assets.game.character.controller.ai;
using Assets.game.character.subCharacter;
using Assets.game.description.skills;

namespace Assets.game.skills.bomber
{
    public class BomberSlowSkill : SkillBase
    {
        public BomberSlowSkill(
            character.model.SubCharacter character,
            SkillData skillData
        ) : base(character, skillData)
        {
        }

        public override void OnUse()
        {
            CharacterView characterView = manager.CharacterManager.GetView(character.parent);
            // Targets are gathered once, around the parent's view position.
            foreach (CharacterView other in AIUtils.GetAllNearWithHealth(characterView.GetPosition(), 5f, new[] { Layers.ENEMY_COLLIDER } ))
            {
                // The loops run once per target and effect pair, so 3 targets and 2 effects give 6
                // AddEffect calls, each with its own new caster record.
                foreach (var effectData in skillData.effectDatas)
                {
                    other.character.effects.AddEffect(new CommonCharacterData(character), effectData);
                }
            }
        }

        public override bool CanUse(bool showWarning = false)
        {
            return true;
        }
    }
}
