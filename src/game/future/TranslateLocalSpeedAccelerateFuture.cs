/*
 * Moves a GameObject's localPosition in a straight line toward localEnd. Speed starts at
 * startSpeed and grows by acceleration per second up to maxSpeed. OnRun fixes the start (given or
 * current), computes the unit direction, and completes at once when start and end coincide;
 * otherwise Update steps the object each frame. Arrival is detected by overshoot: once the
 * remaining offset points backwards along the direction, the object snaps to localEnd and
 * completes.
 */
using TalteRel.unityEngine.behaviour;
using TalteRel.unityEngine.loop;
using UnityEngine;

namespace Assets.game.future
{
    public class TranslateLocalSpeedAccelerateFuture : FutureBehaviour
    {
        public GameObject gameObject { get; private set; }

        private readonly Vector3 localEnd;
        private Vector3 localStart;
        private Vector3 translate;

        private float speed;
        private readonly float maxSpeed;
        private readonly float startSpeed;
        private readonly float acceleration;

        private readonly bool currentPos;

        public TranslateLocalSpeedAccelerateFuture(GameObject gameObject, Vector3 localStart, Vector3 localEnd, float maxSpeed, float startSpeed, float acceleration)
        {
            this.startSpeed = startSpeed;
            this.acceleration = acceleration;
            this.localStart = localStart;
            this.maxSpeed = maxSpeed;
            this.localEnd = localEnd;
            this.gameObject = gameObject;
        }

        /// <summary>
        /// Without a start, currentPos makes OnRun read the object's position at run time.
        /// </summary>
        public TranslateLocalSpeedAccelerateFuture(GameObject gameObject, Vector3 localEnd, float maxSpeed, float startSpeed, float acceleration)
        {
            this.startSpeed = startSpeed;
            this.acceleration = acceleration;
            currentPos = true;
            this.maxSpeed = maxSpeed;
            this.localEnd = localEnd;
            this.gameObject = gameObject;
        }

        /// <summary>
        /// LocalPosition and Position read live from the transform, so they follow the object
        /// during the move.
        /// </summary>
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

            // A zero vector normalizes to zero, so a zero-length path is caught by the magnitude
            // check below.
            translate = (localEnd - localStart).normalized;
            speed = startSpeed;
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
            // Speed rises before the step, so the first frame already moves faster than startSpeed
            // when acceleration is positive. For example, with startSpeed 1, acceleration 2,
            // maxSpeed 3 and frames of 0.5 s, the speeds are 2, then 3, then capped at 3.
            speed = speed + acceleration * Time.deltaTime;

            if (speed > maxSpeed)
                speed = maxSpeed;

            gameObject.transform.localPosition += translate * speed * Time.deltaTime;

            var check = localEnd - gameObject.transform.localPosition;

            // The dot product turns negative only after passing localEnd. Landing exactly on it
            // gives 0, so the object takes one more step and is then snapped back.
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
