/*
 * Plays an array of clips one after another on one AudioSource. A coroutine waits on an
 * AudioFuture for each clip. This future completes when the coroutine finishes, and cancelling it
 * also cancels the coroutine.
 */
using TalteRel.common.future;
using TalteRel.unityEngine.utils;
using UnityEngine;
using UnityEngine.Scripting.APIUpdating;
using System.Collections.Generic;

namespace Assets.game.common.audio.future
{
    public class SequenceAudioFuture : AudioFutureBase
    {
        private IFuture coroutine;

        private readonly AudioClip[] clips;
        private readonly AudioSource audioSource;

        public SequenceAudioFuture(AudioSource audioSource, AudioClip[] clips)
        {
            this.audioSource = audioSource;
            this.clips = clips;
        }

        protected override void OnRun()
        {
            // Null source, null array or zero clips cancel immediately, so nothing plays.
            if (audioSource == null || clips == null || clips.Length == 0)
            {
                Cancel();
                return;
            }

            coroutine = FutureUtils.Coroutine(PlayClips).Run().AddListener(f =>
            {
                // Only a finished coroutine completes this future.
                if (f.isDone)
                {
                    Complete();
                }
            });
        }

        /// <summary>
        /// Each clip starts only after the previous clip's AudioFuture has finished.
        /// </summary>
        private IEnumerator<IFuture> PlayClips()
        {
            foreach (var clip in clips)
            {
                yield return new AudioFuture(audioSource, clip).Run();
            }
        }

        protected override void OnComplete()
        {
            // Passes a cancellation of this future on to the coroutine, stopping the remaining
            // clips.
            if (isCancelled)
            {
                coroutine?.Cancel();
            }
        }
    }
}
