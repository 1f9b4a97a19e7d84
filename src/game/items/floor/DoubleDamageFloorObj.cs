using Assets.game.character.model;
using Assets.game.character.subCharacter;
using Assets.game.description;
using Assets.game.description.items;
using Assets.game.effect;
using Assets.game.items.floor._base;
using UnityEngine;

namespace Assets.game.items.floor {
    /// <summary>
    /// Gives the character the item's double damage effect.
    /// </summary>
    public class DoubleDamageFloorObj : FloorObjBase {
        public DoubleDamageFloorObj(ItemData itemData, Vector2 source, Vector2 destination)
            : base(itemData, source, destination) {
        }

        public override bool Pickup(Character character) {
            EffectUtil.Apply(character, new CommonCharacterData(character.subCharacter), DataRepo.effectCollection[itemData.effectId]);
            return true;
        }
    }
}
