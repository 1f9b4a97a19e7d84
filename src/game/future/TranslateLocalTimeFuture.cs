/*
 * Moves a GameObject's localPosition linearly from a start to localEnd over a fixed time. A zero
 * time snaps to the end before any start handling. Otherwise OnRun applies the given start or
 * reads the current one, and Update lerps by elapsed fraction until it reaches 1.
 */
using TalteRel.unityEngine.behaviour;
using TalteRel.unityEngine.loop;
using UnityEngine;

namespace Assets.game.future
{
    public class TranslateLocalTimeFuture : FutureBehaviour
    {

        // object
        public GameObject gameObject { get; private set; }
        private readonly Vector3 localEnd;
        private Vector3 localStart;

        private readonly float time;
        private float timeElapsed;
        private readonly bool currentPos;
        public TranslateLocalTimeFuture(GameObject gameObject, Vector3 localStart, Vector3 localEnd, float time)
        {
            this.localStart = localStart;
            this.time = time;
            this.localEnd = localEnd;
            this.gameObject = gameObject;
        }

        public TranslateLocalTimeFuture(GameObject gameObject, Vector3 localEnd, float time)
        {
            currentPos = true;
            this.time = time;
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
            // This check comes before the start is applied, so with an explicit start the object
            // never visits it.
            if (Mathf.Approximately(time, 0))
            {
                gameObject.transform.localPosition = localEnd;
                Complete();
                return;
            }

            if (!currentPos)
            {
                gameObject.transform.localPosition = localStart;
            }
            else
            {
                localStart = gameObject.transform.localPosition;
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
            // For example, with time 2, start (0,0,0) and end (4,0,0), an elapsed time of 0.5
            // gives (1,0,0). At a process of 1 or more, end is written exactly.
            timeElapsed += Time.deltaTime;

            var process = timeElapsed / time;

            if (process >= 1)
            {
                gameObject.transform.localPosition = localEnd;
                Complete();
                return;
            }

            var pos = Vector3.Lerp(localStart, localEnd, process);

            gameObject.transform.localPosition = pos;
        }

        protected override void OnComplete()
        {
            
        }
    }
}
