/*
 * When a collider on a bullet layer enters its trigger, swaps the Animator from an idle controller
 * to a destruction controller, then to a death controller. The first such hit sets the OnEnable
 * sound to channel 0 volume, shows the OnEnable child and raises DESTROY_DECOR. It may also drop
 * an item near the object based on player luck. It then starts a future that plays the two
 * controllers in order. The OnEnable child's AudioSource follows channel 0 volume events until the
 * object is destroyed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.game.common.audio;
using Assets.game.future;
using Assets.game.manager;
using Assets.game.util;
using TalteRel.common.future;
using TalteRel.unityEngine;
using TalteRel.unityEngine.utils;
using UnityEngine;

namespace Assets.game.component.animation
{
    class OnTriggeredAnimatiorByControllers : MonoBehaviour
    {
        Animator animator;
        Transform onEnable;

        public RuntimeAnimatorController idleController;
        public RuntimeAnimatorController destructionController;
        public RuntimeAnimatorController deathController;

        void Awake()
        {
            GEvent.Attach(AudioPlayer.SET_VOLUME, OnSetVolume);
            animator = GetComponent<Animator>();
            animator.runtimeAnimatorController = idleController;

            onEnable = transform.Find("OnEnable");

            if (onEnable != null) onEnable.gameObject.SetActive(false);
        }

        void OnSetVolume(object o)
        {
            var t = (global::TalteRel.common.Tuple<int, float>) o;
            if (t.value1 == 0)
            {
                SetVolume(t.value2);
            }
        }

        void SetVolume(float volume)
        {
            if (onEnable != null)
            {
                var audio = onEnable.transform.Find("AudioSource");
                if (audio != null)
                {
                    audio.GetComponent<AudioSource>().volume = volume;
                }
            }
        }

        void OnTriggerEnter2D(Collider2D c)
        {
            // The future is set when the sequence starts and is never cleared before OnDestroy, so
            // only the first qualifying hit counts.
            if (future != null) return;
            if (c.gameObject.layer == LayerMask.NameToLayer("BulletBlue") ||
                c.gameObject.layer == LayerMask.NameToLayer("BulletRed") ||
                c.gameObject.layer == LayerMask.NameToLayer("BulletDestroyBarrel") ||
                c.gameObject.layer == LayerMask.NameToLayer("BulletPink"))
            {
                SetVolume(AudioPlayer.GetVolume(0));
                if (onEnable != null) onEnable.gameObject.SetActive(true);
                GEvent.Call(GEventCaterories.DESTROY_DECOR);

                if (RandomUtil.Check(Player.luck))
                {
                    DropManager.DropNear(gameObject.transform.position);
                }

                future = FutureUtils.Coroutine(Method).Run();
            }
        }

        private IFuture future;

        IEnumerator<IFuture> Method()
        {

            // The death controller's animation starts only after the coroutine resumes from the
            // destruction one.
            yield return new SpriteAnimationFuture(gameObject, destructionController).Run();

            yield return new SpriteAnimationFuture(gameObject, deathController).Run();
        }

        void OnDestroy()
        {
            // Cancels the running sequence, then removes the volume subscription made in Awake.
            if (future != null) future.Cancel();
            future = null;

            GEvent.Detach(AudioPlayer.SET_VOLUME, OnSetVolume);
        }
    }
}
