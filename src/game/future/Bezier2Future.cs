/*
 * Moves a GameObject's world position along a quadratic Bezier curve from start to end, bent
 * toward middle, over a given time. OnRun either snaps straight to the end for a zero time or
 * hooks Update into the update loop. Update samples the curve each frame and completes once the
 * clamped parameter reaches 1.
 */
using TalteRel.unityEngine.behaviour;
using TalteRel.unityEngine.loop;
using UnityEngine;

namespace Assets.game.future
{
    public class Bezier2Future : FutureBehaviour
    {
        private readonly float time;
        private float counter;


        //       p1
        //
        // p0             p2
        private readonly GameObject go;
        private readonly Vector3 start;
        private readonly Vector3 middle;
        private readonly Vector3 end;

        public Bezier2Future(GameObject go, Vector3 start, Vector3 middle, Vector3 end, float time)
        {
            this.go = go;
            this.time = time;
            this.start = start;
            this.middle = middle;
            this.end = end;
        }

        /// <summary>
        /// Lerps along both legs, then lerps between those two points. For example, with p0 (0,0),
        /// p1 (1,2), p2 (2,0) and t 0.5, the legs give (0.5,1) and (1.5,1), and the result is
        /// (1,1).
        /// </summary>
        private static Vector3 GetPoint(Vector3 p0, Vector3 p1, Vector3 p2, float t)
        {
            return Vector3.Lerp(Vector3.Lerp(p0, p1, t), Vector3.Lerp(p1, p2, t), t);
        }

        protected override void OnRun()
        {
            if (Mathf.Approximately(time, 0))
            {
                go.transform.position = end;
                Complete();
                return;
            }

            LoopOn(Loops.UPDATE, Update);
            Play();
        }

        /// <summary>
        /// The position is set before counter advances, so the first frame puts the object exactly
        /// at start. The clamp makes the last frame land exactly on end before Complete.
        /// </summary>
        private void Update()
        {
            var t = Mathf.Clamp01(counter / time);
            var point = GetPoint(start, middle, end, t);

            go.transform.position = point;

            if (Mathf.Approximately(t, 1))
            {
                Complete();
                return;
            }

            counter += Time.deltaTime;
        }

        protected override void OnComplete()
        {

        }
    }
}
