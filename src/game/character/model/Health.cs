/*
 * Tracks a sub-character's hit points against a cap of hit dice count times the parent's hit die,
 * reduced for non-boss enemies by a player perk and the current elixir. Every change goes through
 * SetHealth, which clamps to the cap and raises onHealthChange. Injure first scales damage by the
 * parent's resistances, then raises onDeath once health reaches zero. While died is set, all
 * changes are ignored until Resurrect clears it.
 */
using System;

namespace Assets.game.character.model {

    public class Health : ISerialize {

        private SubCharacter character;

        public int healthAmount { get; private set; }
        public int hitDicesCount { get; private set; }
        public bool died { get; private set; }

        public event Action<SubCharacter, int, int, string, bool> onHealthChange;
        public event Action<SubCharacter, int, string> onDeath;

        public Health(SubCharacter character, int hitDicesCount) {
            this.character = character;
            this.hitDicesCount = hitDicesCount;
            // GetMaxHealth reads character.parent, so the sub-character needs its parent before
            // this runs; SubCharacter.SetParent assigns it first.
            SetHealth(GetMaxHealth(), "heal", false);
        }

        /// <summary>
        /// Only the top is clamped, so values below zero are stored as given, and the event fires
        /// even when the value is unchanged.
        /// </summary>
        public void SetHealth(int amount, string damageType, bool isCritical = false) {
            if (died) {
                return;
            }

            int oldValue = healthAmount;
            healthAmount = amount;

            if (healthAmount > GetMaxHealth()) {
                healthAmount = GetMaxHealth();
            }

            ChangeHealth(oldValue, healthAmount, damageType, isCritical);
        }

        private void ChangeHealth(int oldValue, int newValue, string damageType, bool isCritical) {
            onHealthChange?.Invoke(character, oldValue, newValue, damageType, isCritical);
        }

        public void Heal(int amount) {
            if (died || amount <= 0) {
                return;
            }

            SetHealth(healthAmount + amount, "heal", false);
        }

        /// <summary>
        /// Example: 3 dice of size 8 give 24. For a non-boss enemy with perk 0.2 and elixir 0.1,
        /// the multiplier is 0.9, and 21.6 truncates to 21.
        /// </summary>
        public int GetMaxHealth() {
            int diceSize = character.parent.GetHitDice();

            if (!character.characterData.boss && character.parent.layer == Layers.ENEMY_COLLIDER) {
                float value = 0;
                if (Player.character.effects.effectValues.ContainsKey("perk_decrease_enemy_health")) {
                    value = -(float) Player.character.effects.effectValues["perk_decrease_enemy_health"];
                }

                float elixir = Player.hub.currentElixir.elixirData.modifyEnemyBaseHP;

                float mult = 1f + value + elixir;
                return (int) (hitDicesCount * diceSize * mult); 
            }

            return hitDicesCount * diceSize;
        }

        /// <summary>
        /// died must be cleared first, because SetHealth returns early while it is set.
        /// </summary>
        public void Resurrect() {
            died = false;
            SetHealth(GetMaxHealth(), "heal", false);
        }

        public void Kill() {
            if (died) {
                return;
            }

            died = true;
            onDeath?.Invoke(character, 0, "any");
        }

        public void Injure(int amount, string damageType, bool isCritical = false) {
            if (died) {
                return;
            }

            amount = ThrowResistance(amount, damageType);

            SetHealth(healthAmount - amount, damageType, isCritical);
            // onDeath receives the damage left after resistance, while Kill passes 0 and "any" and
            // leaves healthAmount as it is.
            if (healthAmount <= 0) {
                died = true;
                onDeath?.Invoke(character, amount, damageType);
            }
        }

        /// <summary>
        /// Resistances come from the parent's effects and multiply: 100 damage with general 0.2 and
        /// type 0.5 gives 100 × 0.8 × 0.5 = 40. For "any" damage the general check is skipped, but
        /// the type lookup reads the same key, so it still applies once.
        /// </summary>
        private int ThrowResistance(int amount, string damageType) {
            var effVal = character.parent.effects.effectValues;
            float genRes = 0;
            float typeRes = 0;

            if (damageType != "any"
                && effVal.ContainsKey("resist_any_value")) {
                genRes = (float) effVal["resist_any_value"];
            }

            if (effVal.ContainsKey("resist_" + damageType + "_value")) {
                typeRes = (float) effVal["resist_" + damageType + "_value"];
            }

            return (int) (amount * (1 - genRes) * (1 - typeRes));
        }

        public object Serialize() {
            return healthAmount;
        }
    }

}
