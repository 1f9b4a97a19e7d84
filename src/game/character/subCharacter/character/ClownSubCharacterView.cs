/*
 * A playable view that only passes the sub-character to PlayableSubCharacterView and adds nothing
 * of its own.
 */
using Assets.game.character.model;
using Assets.game.description.character;

namespace Assets.game.character.subCharacter.character {
    class ClownSubCharacterView : PlayableSubCharacterView {
        public ClownSubCharacterView(SubCharacter subCharacter) : base(subCharacter) {
        }
    }
}
