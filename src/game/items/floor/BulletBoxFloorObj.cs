using Assets.game.character.model;
using Assets.game.description.items;
using Assets.game.items.floor._base;
using Assets.game.type;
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
        /// skipped. The supply perk adds its power as a share. Example: ammo 0.5 gives a 30-round
        /// weapon 15 rounds, or 30 with a perk of power 1.
        /// </summary>
        public override bool Pickup(Character character) {
            float share = itemData.ammo;
            if (character.effects.effectValues.ContainsKey(EffectType.PERK_SUPPLY)) {
                share += share * (float) character.effects.effectValues[EffectType.PERK_SUPPLY];
            }
            bool used = false;
            foreach (var weapon in character.weapons.collection) {
                int capacity = weapon.GetCapacity();
                if (capacity > 0 && weapon.ammoAmount < capacity) {
                    weapon.AddAmmo(Mathf.CeilToInt(capacity * share));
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
