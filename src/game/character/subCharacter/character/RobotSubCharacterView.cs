/*
 * Playable view for the robot, adding a one-second eat animation. EatAnimation starts a coroutine
 * that takes control away under the "eat_weapon" key and raises the animator's eat flag. When the
 * coroutine ends, it restores both. future holds the running coroutine so that OnDeath can cancel
 * it and restore control and the flag. The onDeath subscription made in the constructor is removed
 * on death or on Drop, whichever comes first.
 */
using System;
using System.Collections.Generic;
using Assets.game.character.model;
using Assets.game.character.subCharacter;
using Assets.game.character.subCharacter._base;
using Assets.game.common.audio;
using Assets.game.component.animation;
using Assets.game.description.shooting.weapon;
using Assets.game.manager;
using Assets.game.shooting.model;
using fastJSON;
using TalteRel.common.future;
using TalteRel.unityEngine;
using TalteRel.unityEngine.behaviour;
using TalteRel.unityEngine.utils;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Assets.game.character.subCharacter.character
{
    public class RobotSubCharacterView : PlayableSubCharacterView
    {
        private IFuture future;

        public RobotSubCharacterView(SubCharacter subCharacter) : base(subCharacter)
        {
            // live is set without a null check, so bodyObj must carry a RobotCustomAnimator.
            customAnimator = bodyObj.GetComponent<RobotCustomAnimator>();
            customAnimator.live = true;
            subCharacter.parent.onDeath += OnDeath;
        }

        /// <summary>
        /// Control(false) and Control(true) use the same key and duration, so they pair up.
        /// Clearing future at the end keeps OnDeath from cancelling a finished animation.
        /// </summary>
        private IEnumerator<IFuture> Eat()
        {
            var charView = CharacterManager.GetView(subCharacter.parent);
            var view = (RobotSubCharacterView) charView.subCharacterView;

            charView.controller.Control(false, "eat_weapon", -1f);
            view.Animator().eat = true;
            yield return FutureUtils.Wait(1f).Run();
            view.Animator().eat = false;
            charView.controller.Control(true, "eat_weapon", -1f);
            future = null;
        }

        /// <summary>
        /// Overwrites future, so calling this again while an animation runs leaves only the newer
        /// one reachable by OnDeath.
        /// </summary>
        public IFuture EatAnimation()
        {
            this.future = FutureUtils.Coroutine(Eat).Run();
            return future;
        }

        public new RobotCustomAnimator Animator()
        {
            return (RobotCustomAnimator) customAnimator;
        }

        private void OnDeath(SubCharacter obj, string dType)
        {
            subCharacter.parent.onDeath -= OnDeath;

            // Done by hand because cancelling stops the coroutine before its own restore lines
            // run.
            if (future != null)
            {
                future.Cancel();

                var view = CharacterManager.GetView(subCharacter.parent);
                view.controller.Control(true, "eat_weapon", -1f);
                Animator().eat = false;
            }
        }

        /// <summary>
        /// Unsubscribes in case the character is dropped before dying.
        /// </summary>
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
