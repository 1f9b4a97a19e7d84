/*
 * Ally view that takes the CustomAnimator from bodyObj, if it has one, and marks it live;
 * otherwise customAnimator stays null.
 */
using Assets.game.character.model;
using Assets.game.component.animation;
using Assets.game.character.subCharacter._base;
using UnityEngine;

namespace Assets.game.character.subCharacter.character
{
    public class RegularAllySubCharacterView : SubCharacterBaseView
    {
        public RegularAllySubCharacterView(SubCharacter subCharacter) : base(subCharacter)
        {
            customAnimator = bodyObj.GetComponent<CustomAnimator>();

            if (customAnimator != null)
            {
                customAnimator.live = true;
            }
        }
    }
}
