using Assets.game.description.items;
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
    }
}
