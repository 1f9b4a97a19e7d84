/*
 * A playable view that uses the KnightCustomAnimator on the Body object as its animator, replacing
 * any set by the base constructors, and switches it live.
 */
using Assets.game.character.model;
using Assets.game.component.animation;

namespace Assets.game.character.subCharacter.character
{
    class KnightSubCharacterView : PlayableSubCharacterView
    {
        public KnightSubCharacterView(SubCharacter subCharacter) : base(subCharacter)
        {
            this.customAnimator = bodyObj.GetComponent<KnightCustomAnimator>();
            this.customAnimator.live = true;
        }
    }
}
