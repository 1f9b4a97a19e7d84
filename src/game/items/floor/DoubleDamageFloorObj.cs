using Assets.game.description.items;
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
    }
}
