/*
 * Future that plays one clip on an AudioSource and completes once the source stops playing. It
 * cancels when the source or clip is null at start, or when the source is destroyed while it
 * waits. OnComplete stops the source and detaches the clip.
 */
using TalteRel.unityEngine.behaviour;
using TalteRel.unityEngine.loop;
using UnityEngine;
using UnityEngine.Scripting.APIUpdating;

namespace Assets.game.common.audio.future
{
    public class AudioFuture : AudioFutureBase
    {
        private readonly AudioClip clip;

        public AudioFuture(AudioSource audioSource, AudioClip clip)
        {
            this.audioSource = audioSource;
            this.clip = clip;
        }

        protected override void OnRun()
        {
            if (audioSource == null || clip == null)
            {
                Cancel();
                return;
            }

            if (clip != null)
            {
                audioSource.clip = clip;
            }

            audioSource.Play();
            LoopOn(Loops.UPDATE, Update);
            Play();
        }

        private void Update()
        {
            if (audioSource == null)
            {
                Cancel();
                return;
            }

            // A looping source never completes this way; only cancellation ends it.
            if (!audioSource.loop && !audioSource.isPlaying)
            {
                Complete();
            }
        }

        protected override void OnComplete()
        {
            if (audioSource != null)
            {
                audioSource.Stop();
                if (clip != null)
                {
                    audioSource.clip = null;
                }
            }
        }
    }
}
