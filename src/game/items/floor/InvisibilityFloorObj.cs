using Assets.game.character.model;
using Assets.game.character.subCharacter;
using Assets.game.description;
using Assets.game.description.items;
using Assets.game.effect;
using Assets.game.items.floor._base;
using UnityEngine;

namespace Assets.game.items.floor {
    /// <summary>
    /// Gives the character the item's invisibility effect.
    /// </summary>
    public class InvisibilityFloorObj : FloorObjBase {
        public InvisibilityFloorObj(ItemData itemData, Vector2 source, Vector2 destination)
            : base(itemData, source, destination) {
        }

        public override bool Pickup(Character character) {
            EffectUtil.Apply(character, new CommonCharacterData(character.subCharacter), DataRepo.effectCollection[itemData.effectId]);
            return true;
        }
    }
}
