/*
 * Completes when a video stops playing or any key is held. The key check comes first, so a key
 * skips the video even before it is prepared. While the player is not prepared the future waits,
 * and after that the first frame on which isPlaying is false ends it.
 */
using TalteRel.unityEngine;
using TalteRel.unityEngine.behaviour;
using TalteRel.unityEngine.loop;
using UnityEngine.Video;

namespace Assets.game.future
{
    class PlayVideoFuture : FutureBehaviour
    {

        private readonly VideoPlayer videoPlayer;

        public PlayVideoFuture(VideoPlayer videoPlayer)
        {
            this.videoPlayer = videoPlayer;
        }

        protected override void OnRun()
        {
            LoopOn(Loops.UPDATE, OnUpdate);
            Play();
        }

        private void OnUpdate()
        {
            if (UnityEngine.Input.anyKey)
            {
                Complete();
                return;
            }

            if (videoPlayer.isPrepared == false)
            {
                return;
            }

            if (videoPlayer.isPlaying == false)
            {
                Complete();
            }
        }

        protected override void OnComplete()
        {
            
        }
    }
}
