using Assets.game.character.model;
using Assets.game.description.items;
using Assets.game.items.floor._base;
using Assets.game.util;
using UnityEngine;

namespace Assets.game.items.floor {
    /// <summary>
    /// Heals the current mask by the item's health share of its maximum health.
    /// </summary>
    public class HealthPotionFloorObj : FloorObjBase {
        public HealthPotionFloorObj(ItemData itemData, Vector2 source, Vector2 destination)
            : base(itemData, source, destination) {
        }

        /// <summary>
        /// Refused at full health. Example: health 0.25 heals 25 of a maximum of 100.
        /// </summary>
        public override bool Pickup(Character character) {
            var health = character.subCharacter.health;
            if (health.healthAmount >= health.GetMaxHealth()) return false;
            health.Heal(Mathf.CeilToInt(health.GetMaxHealth() * itemData.health));
            GEvent.Call(GEventCaterories.REPAINT_HEALH_BAR, null);
            return true;
        }

        public override void ApplyFX(GameObject target) {
            FXUtil.Create("prefab/FX/healAdd", 1, Vector2.up * 0.3f, SpriteUtil.LAYER_HIGH_FX, 0, target);
        }
    }
}
