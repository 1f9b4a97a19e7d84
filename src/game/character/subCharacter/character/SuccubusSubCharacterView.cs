/*
 * Enemy view for the succubus using a SuccubusCustomAnimator. On death it resets the attackOut,
 * attackIn and summon flags and unsubscribes itself. Drop unsubscribes as well, for when the
 * character is dropped without dying.
 */
using Assets.game.character.model;
using Assets.game.character.subCharacter._base;
using Assets.game.common.audio;
using Assets.game.common.locale;
using Assets.game.component.animation;
using Assets.game.description.effect;
using Assets.game.description.shooting.weapon;
using Assets.game.manager;
using fastJSON;
using TalteRel.common.future;
using TalteRel.unityEngine.utils;
using UnityEngine;
using Random = System.Random;

namespace Assets.game.character.subCharacter.character
{
    public class SuccubusSubCharacterView : RegularEnemySubCharacterView
    {
        public SuccubusSubCharacterView(SubCharacter subCharacter) : base(subCharacter)
        {
            // live is set without a null check, so bodyObj must carry a SuccubusCustomAnimator.
            customAnimator = bodyObj.GetComponent<SuccubusCustomAnimator>();
            customAnimator.live = true;
            subCharacter.parent.onDeath += OnDeath;
        }

        private SuccubusCustomAnimator Animator()
        {
            return (SuccubusCustomAnimator) customAnimator;
        }

        private void OnDeath(SubCharacter character, string dType)
        {
            subCharacter.parent.onDeath -= OnDeath;
            var animator = Animator();
            animator.attackOut = false;
            animator.attackIn = false;
            animator.summon = false;
        }

        public override void Drop()
        {
            if (dropped)
            {
                return;
            }

            subCharacter.parent.onDeath -= OnDeath;
            base.Drop();
        }
    }
}
