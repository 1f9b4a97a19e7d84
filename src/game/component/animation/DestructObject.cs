/*
 * Steps a destructible object through a list of sprites, one each time a collider on the
 * BulletDestroyBarrel layer hits its bullet collider. On the step past the last sprite, it enables
 * the Animator, shows the OnEnable child, hides the OnDisable child and clears the collision
 * callbacks. The wall and bullet colliders under OnDisable stay inactive until Update first finds
 * AstarPath.active set. The OnEnable child's AudioSource volume follows the volume event for
 * channel 0.
 */
using System;
using System.Collections.Generic;
using Assets.game.common.audio;
using TalteRel.unityEngine;
using TalteRel.unityEngine.transit;
using UnityEngine;

namespace Assets.game.component.animation
{
    class DestructObject : MonoBehaviour
    {
        public List<Sprite> states;

        Transform onEnable;
        Transform onDisable;

        /// <summary>
        /// Index in states of the sprite shown. Each qualifying hit advances it by one.
        /// </summary>
        private int stateNum = 0;
        private Animator animator;

        private SpriteRenderer spriteRenderer;

        void OnDestroy()
        {

            GEvent.Detach(AudioPlayer.SET_VOLUME, OnSetVolume);
        }

        void Awake()
        {
            
            // Attached in Awake and detached in OnDestroy, so volume events reach this object for
            // its whole lifetime.
            GEvent.Attach(AudioPlayer.SET_VOLUME, OnSetVolume);
            animator = GetComponent<Animator>();
            // The Animator stays off while sprites are stepped. Enabling it also makes both hit
            // handlers ignore later hits.
            animator.enabled = false;
            spriteRenderer = GetComponent<SpriteRenderer>();

            onEnable = transform.Find("OnEnable");
            if (onEnable != null) onEnable.gameObject.SetActive(false);

            onDisable = transform.Find("OnDisable");

            if (onDisable != null)
            {
                onDisable.gameObject.SetActive(true);
                wallColliderTr = onDisable.Find("WallCollider");
                if (wallColliderTr != null)
                {
                    wallColliderTr.gameObject.layer = LayerMask.NameToLayer("WallCollider");
                }
                bulletColliderTr = onDisable.Find("BulletCollider");
                if (bulletColliderTr != null)
                {
                    // Hits on the child bullet collider are forwarded here through
                    // CollisionTransit callbacks.
                    var ct = bulletColliderTr.gameObject.AddComponent<CollisionTransit>();
                    ct.onCollisionEnter2D = CollisionEnter2D;
                    ct.onTriggerEnter2D = TriggerEnter2D;
                    bulletColliderTr.gameObject.layer = LayerMask.NameToLayer("BulletCollider");
                }


                // Both colliders start inactive; Update turns them on.
                EnableWalkAndBulletColliders(false);
            }

            SetSprite();
        }

        void OnSetVolume(object o)
        {
            // The payload pairs a channel with a volume, and only channel 0 is applied.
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

        void Animate()
        {
            stateNum++;
            // With three sprites, the first two hits show sprites 1 and 2, and the third hit
            // switches to the destroyed state.
            if (stateNum < states.Count)
            {
                SetSprite();
            }
            else
            {

                // The sound under OnEnable gets the current channel 0 volume before the child is
                // shown.
                SetVolume(AudioPlayer.GetVolume(0));


                animator.enabled = true;

                if (onEnable != null) onEnable.gameObject.SetActive(true);
                if (onDisable != null) onDisable.gameObject.SetActive(false);
                // Clearing the callbacks stops later hits from reaching Animate.
                var ct = bulletColliderTr.gameObject.GetComponent<CollisionTransit>();
                ct.onCollisionEnter2D = null;
                ct.onTriggerEnter2D = null;
            }
        }


        void TriggerEnter2D(GameObject go, Collider2D c)
        {
            if (animator.enabled)
            {
                return;
            }
            if (c.gameObject.layer == LayerMask.NameToLayer("BulletDestroyBarrel"))
            {
                Animate();
            }
        }

        void CollisionEnter2D(GameObject go, Collision2D c)
        {
            if (animator.enabled)
            {
                return;
            }
            if (c.gameObject.layer == LayerMask.NameToLayer("BulletDestroyBarrel"))
            {
                Animate();
            }
        }

        void EnableWalkAndBulletColliders(bool enable)
        {
            if (wallColliderTr != null)
            {
                wallColliderTr.gameObject.SetActive(enable);
            }
            if (bulletColliderTr != null)
            {
                bulletColliderTr.gameObject.SetActive(enable);
            }
        }

        Transform wallColliderTr;
        Transform bulletColliderTr;

        void SetSprite()
        {
            spriteRenderer.sprite = states[stateNum];
        }

        private bool locked;
        void Update()
        {
            // Runs once: the first frame an A* pathfinding instance exists, the colliders are
            // enabled and locked stops further checks.
            if (!locked)
            {
                if (AstarPath.active != null)
                {
                    locked = true;
                    EnableWalkAndBulletColliders(true);
                }
            }
        }
    }
}
