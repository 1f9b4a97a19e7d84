/*
 * Plays a decoration's destruction animation once, when a collider on a bullet layer enters its
 * trigger. The Animator's enabled state serves as the already-destroyed flag. On that hit it
 * raises DESTROY_DECOR and may drop an item near the object based on player luck. It then sets the
 * OnEnable sound to channel 0 volume, enables the Animator and swaps the OnEnable and OnDisable
 * children. Volume events apply to the OnEnable child's AudioSource for the object's lifetime.
 */
using System;
using Assets.game.common.audio;
using Assets.game.manager;
using Assets.game.util;
using TalteRel.unityEngine;
using TalteRel.unityEngine.transit;
using UnityEngine;

namespace Assets.game.component.animation
{
    class OnTriggeredAnimator : MonoBehaviour
    {
        Animator animator;

        Transform onEnable;
        Transform onDisable;

        void OnDestroy()
        {

            GEvent.Detach(AudioPlayer.SET_VOLUME, OnSetVolume);
        }

        void Awake()
        {
            GEvent.Attach(AudioPlayer.SET_VOLUME, OnSetVolume);
            animator = GetComponent<Animator>();

            onEnable = transform.Find("OnEnable");
            onDisable = transform.Find("OnDisable");

            // The object starts in its intact look, with OnEnable hidden and OnDisable shown.
            if (onEnable != null) onEnable.gameObject.SetActive(false);
            if (onDisable != null) onDisable.gameObject.SetActive(true);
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
            // Awake does not disable the Animator, so it must start disabled for any hit to count.
            // Once it is enabled, later hits are ignored.
            if (animator.enabled)
            {
                return;
            }
            if (c.gameObject.layer == LayerMask.NameToLayer("BulletBlue") ||
                c.gameObject.layer == LayerMask.NameToLayer("BulletRed") ||
                c.gameObject.layer == LayerMask.NameToLayer("BulletDestroyBarrel") ||
                c.gameObject.layer == LayerMask.NameToLayer("BulletPink"))
            {
                GEvent.Call(GEventCaterories.DESTROY_DECOR);
                if (RandomUtil.Check(Player.luck))
                {
                    DropManager.DropNear(gameObject.transform.position);
                }
                SetVolume(AudioPlayer.GetVolume(0));
                animator.enabled = true;

                if (onEnable != null) onEnable.gameObject.SetActive(true);
                if (onDisable != null) onDisable.gameObject.SetActive(false);
            }
        }
    }
}
