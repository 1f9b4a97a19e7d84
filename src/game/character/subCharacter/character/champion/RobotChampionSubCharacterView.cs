/*
 * A champion view that uses the RobotCustomAnimator on the Body object, switched live, and keeps
 * the champion's explosion and summon cleanup on death.
 */
using Assets.game.character.model;
using Assets.game.component.animation;
using Assets.game.description.character;
using UnityEngine;

namespace Assets.game.character.subCharacter.character.champion
{
    class RobotChampionSubCharacterView : ChampionSubCharacterView
    {
        public RobotChampionSubCharacterView(SubCharacter subCharacter) : base(subCharacter)
        {
            this.customAnimator = bodyObj.GetComponent<RobotCustomAnimator>();
            this.customAnimator.live = true;
        }
    }
}
