using Assets.game.character.model;
using Assets.game.description.items;
using Assets.game.items.floor._base;
using Assets.game.util;
using UnityEngine;

namespace Assets.game.items.floor {
    /// <summary>
    /// Refills every carried weapon by the item's ammo share of its capacity.
    /// </summary>
    public class BulletBoxFloorObj : FloorObjBase {
        public BulletBoxFloorObj(ItemData itemData, Vector2 source, Vector2 destination)
            : base(itemData, source, destination) {
        }

        /// <summary>
        /// Refused while no weapon lacks ammo; weapons of unlimited ammo (capacity below 0) are
        /// skipped. Example: ammo 0.5 gives a 30-round weapon 15 rounds.
        /// </summary>
        public override bool Pickup(Character character) {
            bool used = false;
            foreach (var weapon in character.weapons.collection) {
                int capacity = weapon.GetCapacity();
                if (capacity > 0 && weapon.ammoAmount < capacity) {
                    weapon.AddAmmo(Mathf.CeilToInt(capacity * itemData.ammo));
                    used = true;
                }
            }
            return used;
        }

        public override void ApplyFX(GameObject target) {
            FXUtil.Create("prefab/FX/ammoAdd", 1, Vector2.up * 0.3f, SpriteUtil.LAYER_HIGH_FX, 0, target);
        }
    }
}
