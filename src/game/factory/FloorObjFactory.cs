/*
 * Creates the floor pickup for an item from its item type, giving each object the item data plus a
 * source and a destination position.
 */
using Assets.game.description.items;
using Assets.game.items.floor;
using Assets.game.items.floor._base;
using UnityEngine;
using System;

namespace Assets.game.factory {
    public static class FloorObjFactory {
        public static FloorObjBase Build(ItemData itemData, Vector2 source, Vector2 destination) {
            switch(itemData.itemType) {
                case "weapon":
                    return new WeaponFloorObj(itemData, source, destination);
                case "mask":
                    return new MaskFloorObj(itemData, source, destination);
                case "bullet_box":
                    return new BulletBoxFloorObj(itemData, source, destination);
                case "health_potion":
                    return new HealthPotionFloorObj(itemData, source, destination);
                case "invulnerability":
                    return new InvulnerabilityFloorObj(itemData, source, destination);
                // "invisibility" here is an item type, matched apart from the effect type of the
                // same name in EffectFactory.
                case "invisibility":
                    return new InvisibilityFloorObj(itemData, source, destination);
                case "double_damage":
                    return new DoubleDamageFloorObj(itemData, source, destination);
            }

            // Unknown item types throw rather than return null, and nothing is registered with a
            // manager on either path.
            throw new Exception("Unknow item type: " + itemData.itemType);
        }
    }
}
