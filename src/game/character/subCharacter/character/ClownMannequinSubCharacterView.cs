/*
 * An ally view that switches its animator live and, when the parent dies, unsubscribes and hides
 * the body and shadow sprites rather than destroying the object. Drop also unsubscribes for the
 * case where death never came.
 */
using Assets.game.character.model;
using TalteRel.unityEngine._base;

namespace Assets.game.character.subCharacter.character
{
    public class ClownMannequinSubCharacterView : RegularAllySubCharacterView
    {
        public ClownMannequinSubCharacterView(SubCharacter subCharacter) : base(subCharacter)
        {
            this.customAnimator.live = true;
            // Relies on the base constructor having set customAnimator and on the sub-character
            // already having its parent.
            subCharacter.parent.onDeath += OnDeath;
        }

        private void OnDeath(SubCharacter subChar, string dType)
        {
            this.subCharacter.parent.onDeath -= OnDeath;
            bodySpriteRenderer.enabled = false;
            shadowRenderer.enabled = false;
        }

        public override void Drop()
        {
            if (dropped)
            {
                return;
            }

            this.subCharacter.parent.onDeath -= OnDeath;
            base.Drop();
        }
    }
}
