/*
 * Places a new bomb at the caster's position on the caster's layer. It raises NEW_BOMB first and
 * then builds the bomb and registers it with DroppableObjectManager.
 */
using Assets.game.character;
using Assets.game.character.subCharacter;
using Assets.game.description.skills;
using Assets.game.manager;
using TalteRel.unityEngine;

namespace Assets.game.skills.bomber
{
    public class BomberBombSkill : SkillBase
    {
        public BomberBombSkill(
            character.model.SubCharacter character,
            SkillData skillData
        ) : base(character, skillData)
        {
        }

        public override void OnUse()
        {
            CharacterView characterView = CharacterManager.GetView(character.parent);

            // NEW_BOMB is raised before the new bomb is constructed, so its listeners run while
            // this bomb does not exist yet.
            GEvent.Call(BombObject.NEW_BOMB);
            // The bomb takes the parent's layer and a caster record for the sub character.
            BombObject bombObject = new BombObject(characterView.GetPosition(), character.parent.layer, new CommonCharacterData(character));
            DroppableObjectManager.Add(bombObject);
        }

        public override bool CanUse(bool showWarning = false)
        {
            return true;
        }
    }
}
