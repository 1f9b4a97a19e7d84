/*
 * Plays a clip on an AudioSource it adds to its own object, and releases or destroys the object
 * once the source stops playing. Volume follows channel 0 of the volume event. The subscription is
 * removed on release. When a pooled object is enabled again, it is restored and playback restarts.
 */
using System;
using Assets.game.common.audio;
using TalteRel.unityEngine;
using UnityEngine;

namespace Assets.game.component.destroy
{
    class DestroyAfterSoundPlayback : DestroyScriptBase
    {
        public AudioClip clip;
        AudioSource audioSource;
        /// <summary>
        /// Set on release so OnEnable can tell a reuse apart from the first enable, when Start
        /// handles playback.
        /// </summary>
        bool released;

        void Start()
        {
            audioSource.clip = clip;

            SetVolume(AudioPlayer.GetVolume(0));
            audioSource.Play();
        }

        void Awake()
        {
            
            GEvent.Attach(AudioPlayer.SET_VOLUME, OnSetVolume);
            audioSource = gameObject.AddComponent<AudioSource>();
            audioSource.loop = false;
        }

        /// <summary>
        /// A pooled object taken again after release listens for volume changes and plays again, as
        /// Start runs only once.
        /// </summary>
        void OnEnable()
        {
            if (!released) return;
            released = false;
            GEvent.Attach(AudioPlayer.SET_VOLUME, OnSetVolume);
            Start();
        }

        protected override void CallDestroy()
        {
            GEvent.Detach(AudioPlayer.SET_VOLUME, OnSetVolume);
            released = true;
            base.CallDestroy();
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
            audioSource.volume = volume;
        }

        void Update()
        {
            // The first frame the source is not playing, such as after the clip ends, releases the
            // object.
            if (!audioSource.isPlaying)
            {
                CallDestroy();
                if (!pooled) Destroy(gameObject);
            }
        }

        public void Set3DSound(float maxDistance)
        {
            // Full spatial blend with linear rolloff, so volume fades from full at 1 unit to
            // silent at maxDistance.
            audioSource.spatialize = true;
            audioSource.spatialBlend = 1;
            audioSource.rolloffMode = AudioRolloffMode.Linear;
            audioSource.minDistance = 1;
            audioSource.maxDistance = maxDistance; 
        }
    }
}
