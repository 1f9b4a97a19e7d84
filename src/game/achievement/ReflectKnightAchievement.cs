/*
 * Completes the achievement after ten reflect events while the player's sub-character has the id
 * "knight", and any health loss resets the count to zero. Attach subscribes to the global
 * KNIGHT_REFLECT event and to the character's health changes, and Detach removes both. Check is
 * empty, so completion happens only inside OnReflect.
 */
using Assets.game.character.model;
using Assets.game.manager;
using TalteRel.unityEngine;

namespace Assets.game.achievement
{
    class ReflectKnightAchievement : _base.AchievementBase {
        private int counter;
        private Character character;

        public ReflectKnightAchievement( TalteRel.common.RawNode node, string achievementId ) : base( node, achievementId ) {
        }

        public override void Check() {
         
        }

        public override void Attach() {
            character = Player.character;
            GEvent.Attach( AchievementID.KNIGHT_REFLECT, OnReflect, null );
            character.onChangeHealth += CharacterOnChangeHealth;
        }

        void CharacterOnChangeHealth( Character p1, int oldAmount, int newAmount, string p4, bool p5 ) {
            if ( oldAmount > newAmount ) {
                counter = 0;
            }
        }

        void OnReflect( object obj ) {
            if ( character.subCharacter.characterData.id == "knight" ) {
                counter++;
                // The counter is not capped, so each reflect after the tenth calls Completed again
                // until a health drop resets it.
                if ( counter >= 10 ) {
                    Completed();
                }
            }
        }

        public override void Detach() {
            character.onChangeHealth -= CharacterOnChangeHealth;
            GEvent.Detach( AchievementID.KNIGHT_REFLECT, OnReflect );
            character = null;
        }
    }
}
