/*
 * Fades a SpriteRenderer's alpha to a target over time while keeping its RGB. One constructor
 * takes an explicit start alpha. The other sets getFrom, so OnRun reads the current alpha when the
 * future runs rather than when it is built. OnRun then either snaps to the target or starts
 * Update, which lerps the alpha each frame and completes once t reaches 1.
 */
using TalteRel.unityEngine.behaviour;
using TalteRel.unityEngine.loop;
using UnityEngine;

namespace Assets.game.future
{
    public class SpriteAlphaFuture : FutureBehaviour
    {

        private readonly float to;
        private readonly float time;
        private float from;

        private readonly SpriteRenderer renderer;
        private readonly bool getFrom;
        private float elapsed;

        public SpriteAlphaFuture(SpriteRenderer renderer, float from, float to, float time)
        {
            this.renderer = renderer;
            this.from = from;
            this.to = to;
            this.time = time;
        }

        public SpriteAlphaFuture(SpriteRenderer renderer, float to, float time)
        {
            this.renderer = renderer;
            getFrom = true;
            this.to = to;
            this.time = time;
        }

        /// <summary>
        /// Rebuilds the color from the renderer's current RGB, so tint changes made during the fade
        /// are kept.
        /// </summary>
        private Color ModColor(float newAplha)
        {
            return new Color(renderer.color.r, renderer.color.g, renderer.color.b, newAplha);
        }

        protected override void OnRun()
        {
            if (getFrom)
            {
                from = renderer.color.a;
            }
            // A zero time writes the target alpha and completes without ever showing from.
            if (Mathf.Approximately(time, 0))
            {
                renderer.color = ModColor(to);
                Complete();
                return;
            }

            renderer.color = ModColor(from);


            LoopOn(Loops.UPDATE, Update);
            Play();
        }

        private void Update()
        {
            if (renderer == null || renderer.gameObject == null)
            {
                Cancel();
                return;
            }

            elapsed += Time.deltaTime;

            // Mathf.Lerp clamps t to 1, and the final frame sets to explicitly. For example, with
            // from 1, to 0 and time 0.5, an elapsed time of 0.25 gives an alpha of 0.5.
            var t = elapsed / time;
            renderer.color = ModColor(Mathf.Lerp(from, to, t));

            if (t < 1)
            {
                return;
            }

            renderer.color = ModColor(to);
            Complete();
        }

        protected override void OnComplete()
        {
        }
    }
}
