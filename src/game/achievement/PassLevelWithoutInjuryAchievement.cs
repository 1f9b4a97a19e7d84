/*
 * Completes the achievement when the player has made progress and lost no health since last
 * entering a level. Attach hooks the character's level-entry and health events: entering a level
 * clears fail and arms tracking, and a health drop sets fail and disarms tracking until the next
 * entry. Check reads these flags, and Detach unsubscribes from the same stored character.
 */
using Assets.game.character.model;
using UnityEngine;

namespace Assets.game.achievement {
    internal class PassLevelWithoutInjuryAchievement : _base.AchievementBase {
        bool getTry;
        private bool fail;
        private Character character;

        public PassLevelWithoutInjuryAchievement(TalteRel.common.RawNode node, string achievementId) : base(node, achievementId) {
        }

        public override void Check() {
            if (!fail && Player.progress > 0) {
                Completed();
            }
        }

        public override void Attach() {
            character = Player.character;
            character.onEnterLevel += CharacterOnEnterLevel;
            character.onChangeHealth += CharacterOnChangeHealth;
        }

        void CharacterOnChangeHealth(Character p1, int oldValue, int newValue, string p4, bool p5) {
            if (getTry) {
                // Only a decrease counts, so a heal or an unchanged value leaves fail as it is.
                if (oldValue > newValue) {
                    fail = true;
                    getTry = false;
                }
            }
        }

        void CharacterOnEnterLevel() {
            getTry = true;
            fail = false;
        }

        public override void Detach() {
            character.onEnterLevel -= CharacterOnEnterLevel;
            character.onChangeHealth -= CharacterOnChangeHealth;
            character = null;
        }
    }
}
