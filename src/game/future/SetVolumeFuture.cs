/*
 * Fades an audio layer's volume linearly from one value to another over time through
 * AudioPlayer.SetVolume. Equal from and to values complete at once without touching the volume.
 * Otherwise Update runs each frame until progress reaches 1.
 */
using Assets.game.common.audio;
using TalteRel.unityEngine.behaviour;
using TalteRel.unityEngine.loop;
using UnityEngine;

namespace Assets.game.future
{

    class SetVolumeFuture : FutureBehaviour
    {

        // переменная, показывающая слой  
        private readonly int layer;
        // от значения
        private readonly float from;
        // до значения
        private readonly float to;
        // за какое время должно это произойти
        private readonly float time;

        /// <summary>
        /// Seconds accumulated since Update was hooked in OnRun.
        /// </summary>
        private float counter;

        public SetVolumeFuture(int layer, float from, float to, float time)
        {
            this.time = time;
            this.layer = layer;
            this.from = from;
            this.to = to;
        }

        protected override void OnRun()
        {
            if (Mathf.Approximately(from, to))
            {
                Complete();
                return;
            }

            LoopOn(Loops.UPDATE, Update);
            Play();
        }

        /// <summary>
        /// For example, with from 0, to 1 and time 2, a counter of 0.5 gives a process of 0.25 and
        /// a volume of 0.25. Once process reaches 1 the exact to value is written instead of the
        /// interpolated one, so the layer ends precisely on the target.
        /// </summary>
        private void Update()
        {
            
            // счетчик времени
            counter += Time.deltaTime;
            // процесс от времени
            var process = counter / time;
            var vol = from + (to - from) * process;

            if (process >= 1)
            {
                AudioPlayer.SetVolume(layer, to);
                Complete();
                return;
            }

            AudioPlayer.SetVolume(layer, vol);
        }

        protected override void OnComplete()
        {
            
        }
    }
}
