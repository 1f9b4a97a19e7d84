/*
 * Moves a GameObject's localPosition toward localEnd at a constant speed in units per second, so
 * travel time depends on distance. OnRun applies the given start or reads the current one,
 * computes the unit direction, and completes at once for a zero-length path. Update steps the
 * object each frame and ends on overshoot by snapping to localEnd.
 */
using TalteRel.unityEngine.behaviour;
using TalteRel.unityEngine.loop;
using UnityEngine;

namespace Assets.game.future
{
    public class TranslateLocalSpeedFuture : FutureBehaviour
    {
        public GameObject gameObject { get; private set; }
        private readonly Vector3 localEnd;
        private Vector3 localStart;
        private Vector3 translate;

        private readonly float speed;
        private readonly bool currentPos;

        public TranslateLocalSpeedFuture(GameObject gameObject, Vector3 localStart, Vector3 localEnd, float speed)
        {
            this.localStart = localStart;
            this.speed = speed;
            this.localEnd = localEnd;
            this.gameObject = gameObject;
        }

        /// <summary>
        /// currentPos makes OnRun take the start from the object's local position when it runs.
        /// </summary>
        public TranslateLocalSpeedFuture(GameObject gameObject, Vector3 localEnd, float speed)
        {
            currentPos = true;
            this.speed = speed;
            this.localEnd = localEnd;
            this.gameObject = gameObject;
        }

        public Vector3 LocalPosition
        {
            get { return gameObject.transform.localPosition; }
        }

        public Vector3 Position
        {
            get { return gameObject.transform.position; }
        }

        protected override void OnRun()
        {
            if (!currentPos)
            {
                gameObject.transform.localPosition = localStart;
            }
            else
            {
                localStart = gameObject.transform.localPosition;
            }

            // For example, start (0,0,0) and end (3,4,0) give the direction (0.6,0.8,0).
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
            if (gameObject == null)
            {
                Cancel();
                return;
            }
            // With speed 5 and a 0.1 s frame, that direction gives a step of (0.3,0.4,0), so a
            // distance of 5 takes about one second.
            gameObject.transform.localPosition += translate * Time.deltaTime * speed;

            var check = localEnd - gameObject.transform.localPosition;

            // A negative dot product means the object has passed localEnd, so it is put back
            // exactly on the end before completing.
            if (Vector3.Dot(check, translate) < 0)
            {
                gameObject.transform.localPosition = localEnd;

                Complete();
            }
        }

        protected override void OnComplete()
        {
            
        }
    }
}
