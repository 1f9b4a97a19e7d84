/*
 * Fades the alpha of one or more UI Graphics over a set number of seconds as a future driven by
 * the update loop. SetFrom and SetTo configure the fade before it runs; -1 means unset. When run,
 * it gives each graphic its own material copy and records a starting alpha per graphic. On each
 * frame it advances a normalized time t and writes an interpolated alpha. It completes after t
 * passes 1 and cancels if any graphic is destroyed.
 */
using System.Collections.Generic;
using TalteRel.unityEngine.behaviour;
using TalteRel.unityEngine.loop;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.game.future {
    public class UIAlphaFuture : FutureBehaviour
    {
        private readonly float time;

        private float elapsed;
        /// <summary>
        /// Any negative value counts as unset, both here and in to.
        /// </summary>
        private float from = -1;
        private float to = -1;

        private readonly IEnumerable<Graphic> graphics;
        private readonly List<KeyValuePair<Graphic, float>> graphicsAlphaPairs = new List<KeyValuePair<Graphic, float>>();


        public UIAlphaFuture(IEnumerable<Graphic> graphics, float time)
        {
            this.graphics = graphics;
            this.time = time;
        }

        public UIAlphaFuture(Graphic graphic, float time)
        {
            this.graphics = new[] { graphic };
            this.time = time;
        }

        public UIAlphaFuture SetFrom(float value)
        {
            this.from = value;
            return this;
        }

        public UIAlphaFuture SetTo(float value)
        {
            this.to = value;
            return this;
        }

        protected override void OnRun()
        {
            foreach (var graphic in graphics) {
                // Copying the material keeps alpha changes from reaching other graphics that share
                // the original material.
                graphic.material = new Material(graphic.material);
                // The stored alpha is `from` if both from and to were set, otherwise the material's
                // current alpha at the moment the run starts.
                graphicsAlphaPairs.Add(new KeyValuePair<Graphic, float>(graphic, from >= 0 && to >= 0 ? from : graphic.material.color.a));
            }

            // The alpha pairs are filled before the loop is hooked, so OnUpdate never sees an
            // empty list for a non-empty input.
            LoopOn(Loops.UPDATE, OnUpdate);
            Play();
        }

        /// <summary>
        /// With to unset, the fade goes from from (or the stored alpha) up to the stored alpha. For
        /// example, with from 0 and a stored 0.8, t 0.5 gives 0.4. With to set, the fade goes from
        /// the stored alpha to to. With neither set, the stored value lerps to itself and the alpha
        /// stays constant.
        /// </summary>
        private void Work(float t)
        {
            if (to < 0) {
                foreach (var graphicPair in graphicsAlphaPairs) {
                    var nextAlpha = Mathf.Lerp(from >= 0 ? from : graphicPair.Value, graphicPair.Value, t);

                    graphicPair.Key.material.color = new Color(
                        graphicPair.Key.material.color.r,
                        graphicPair.Key.material.color.g,
                        graphicPair.Key.material.color.b,
                        nextAlpha
                    );
                }
            } else {
                foreach (var graphicPair in graphicsAlphaPairs)
                {
                    var nextAlpha = Mathf.Lerp(graphicPair.Value, to, t);

                    graphicPair.Key.material.color = new Color(
                        graphicPair.Key.material.color.r,
                        graphicPair.Key.material.color.g,
                        graphicPair.Key.material.color.b,
                        nextAlpha
                    );
                }
            }
        }

        private void OnUpdate()
        {
            foreach (var graphicPair in graphicsAlphaPairs) {
                // Unity's overloaded null check catches destroyed graphics. Cancel returns before
                // Work would touch them.
                if(graphicPair.Key == null) {
                    Cancel(); return;
                }
            }

            elapsed += Time.deltaTime;

            // With time 2 and elapsed 0.5, t is 0.25.
            var t = elapsed / time;

            // A t of exactly 1 takes the else branch, so completion happens on a later frame.
            // Work(1) pins the final alpha before Complete is called.
            if (t > 1) {
                Work(1);
                Complete();
            } else {
                Work(t);
            }
        }

        protected override void OnComplete()
        {
        }
    }
}
