/*
 * Moves a RectTransform's anchoredPosition toward localEnd at a constant speed, in UI units per
 * second. OnRun applies the given start or reads the current one, computes the unit direction, and
 * completes at once for a zero-length path. Update steps with unscaled time and ends on overshoot
 * by snapping to localEnd.
 */
using TalteRel.unityEngine.behaviour;
using TalteRel.unityEngine.loop;
using UnityEngine;

namespace Assets.game.future
{
    public class TranslateUILocalSpeedFuture : FutureBehaviour
    {


        public RectTransform rectTransform { get; private set; }
        private readonly Vector2 localEnd;
        private Vector2 localStart;
        private Vector2 translate;

        private readonly float speed;
        private readonly bool currentPos;

        public TranslateUILocalSpeedFuture(RectTransform rectTransform, Vector2 localStart, Vector2 localEnd, float speed)
        {
            this.localStart = localStart;
            this.speed = speed;
            this.localEnd = localEnd;
            this.rectTransform = rectTransform;
        }

        /// <summary>
        /// currentPos makes OnRun take the start from anchoredPosition when it runs.
        /// </summary>
        public TranslateUILocalSpeedFuture(RectTransform rectTransform, Vector2 localEnd, float speed)
        {
            currentPos = true;
            this.speed = speed;
            this.localEnd = localEnd;
            this.rectTransform = rectTransform;
        }

        public Vector2 anchoredPosition
        {
            get { return rectTransform.anchoredPosition; }
        }

        protected override void OnRun()
        {
            if (!currentPos)
            {
                rectTransform.anchoredPosition = localStart;
            }
            else
            {
                localStart = rectTransform.anchoredPosition;
            }

            // For example, start (0,0) and end (0,200) give the direction (0,1), so at speed 400
            // the move takes half a second.
            translate = (localEnd - localStart).normalized;
            if (Mathf.Approximately(translate.magnitude, 0))
            {
                Complete();
                return;
            }


            LoopOn(Loops.UPDATE, Update);
            Play();
        }

        public void Update()
        {
            if (rectTransform == null)
            {
                Cancel();
                return;
            }
            // unscaledDeltaTime keeps the motion going at full rate even when Time.timeScale is 0
            // or slowed.
            rectTransform.anchoredPosition += translate * Time.unscaledDeltaTime * speed;

            var check = localEnd - rectTransform.anchoredPosition;

            // The Vector2 values convert to Vector3 with z 0, so this is the plain 2D dot product;
            // a negative value means localEnd has been passed.
            if (Vector3.Dot(check, translate) < 0)
            {
                rectTransform.anchoredPosition = localEnd;

                Complete();
            }
        }

        protected override void OnComplete()
        {
            
        }
    }
}
