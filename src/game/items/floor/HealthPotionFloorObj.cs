using Assets.game.character.model;
using Assets.game.description.items;
using Assets.game.items.floor._base;
using Assets.game.type;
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
        /// Refused at full health. The fast metabolism perk adds its power as a share, e.g.
        /// health 0.25 heals 25 of a maximum of 100, or 50 with a perk of power 1.
        /// </summary>
        public override bool Pickup(Character character) {
            var health = character.subCharacter.health;
            if (health.healthAmount >= health.GetMaxHealth()) return false;
            float heal = health.GetMaxHealth() * itemData.health;
            if (character.effects.effectValues.ContainsKey(EffectType.PERK_FAST_METABOLISM)) {
                heal += heal * (float) character.effects.effectValues[EffectType.PERK_FAST_METABOLISM];
            }
            health.Heal(Mathf.CeilToInt(heal));
            GEvent.Call(GEventCaterories.REPAINT_HEALH_BAR, null);
            return true;
        }

        public override void ApplyFX(GameObject target) {
            FXUtil.Create("prefab/FX/healAdd", 1, Vector2.up * 0.3f, SpriteUtil.LAYER_HIGH_FX, 0, target);
        }
    }
}
