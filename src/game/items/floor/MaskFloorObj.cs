using Assets.game.character.model;
using Assets.game.description;
using Assets.game.description.items;
using Assets.game.items.floor._base;
using UnityEngine;

namespace Assets.game.items.floor {
    /// <summary>
    /// A mask on the floor, new from its item or one a character dropped (with its health).
    /// </summary>
    public class MaskFloorObj : FloorObjBase {
        private readonly SubCharacter subCharacter;

        public MaskFloorObj(ItemData itemData, Vector2 source, Vector2 destination)
            : base(itemData, source, destination) {
            subCharacter = new SubCharacter(DataRepo.characterCollection[itemData.characterId]);
        }

        public MaskFloorObj(SubCharacter subCharacter, Vector2 source, Vector2 destination)
            : base(FindItem(item => item.characterId == subCharacter.characterData.id), source, destination) {
            this.subCharacter = subCharacter;
        }

        /// <summary>
        /// A mask the character already wears does not drop again.
        /// </summary>
        public override bool CanDrop(Character character) {
            foreach (var s in character.subCharacters.collection) {
                if (s.characterData.id == subCharacter.characterData.id) return false;
            }
            return true;
        }

        /// <summary>
        /// A full inventory drops the current mask to make room.
        /// </summary>
        public override bool Pickup(Character character) {
            return character.subCharacters.AddItem(subCharacter);
        }
    }
}
