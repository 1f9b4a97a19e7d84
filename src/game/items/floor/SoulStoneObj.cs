using Assets.game.character.model;
using Assets.game.description.items;
using Assets.game.items.floor._base;
using UnityEngine;

namespace Assets.game.items.floor {
    /// <summary>
    /// Soul stones on the floor, worth amount stones in the hub when picked up.
    /// </summary>
    public class SoulStoneObj : FloorObjBase {
        public int amount { get; private set; }

        public SoulStoneObj(ItemData itemData, Vector2 source, Vector2 destination, int amount)
            : base(itemData, source, destination) {
            this.amount = amount;
        }

        public override bool Pickup(Character character) {
            Player.hub.ModifySoulsCount(amount);
            return true;
        }
    }
}
