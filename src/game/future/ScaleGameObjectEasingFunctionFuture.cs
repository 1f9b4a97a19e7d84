/*
 * Scales a GameObject's localScale from startScale to endScale over time, shaping each axis with
 * an easing function chosen in the constructor. OnRun hooks Update into the update loop. Update
 * cancels if the object is gone and completes once elapsed time reaches time.
 */
using TalteRel.unityEngine.behaviour;
using TalteRel.unityEngine.loop;
using UnityEngine;

namespace Assets.game.future
{
    public class ScaleGameObjectEasingFunctionFuture : FutureBehaviour
    {

        private float timeElapsed;
        private readonly float time;

        private readonly GameObject go;
        private readonly Vector3 startScale;
        private readonly Vector3 endScale;

        /// <summary>
        /// Resolved once from the Ease type in the constructor and then called for x, y and z every
        /// frame.
        /// </summary>
        private readonly EasingFunction.Function func;

        public ScaleGameObjectEasingFunctionFuture(GameObject go, Vector3 startScale, Vector3 endScale, EasingFunction.Ease type, float time)
        {
            func = EasingFunction.GetEasingFunction(type);
            this.time = time;
            this.go = go;
            this.startScale = startScale;
            this.endScale = endScale;
        }

        protected override void OnRun()
        {
            LoopOn(Loops.UPDATE, Update);
            Play();
        }

        /// <summary>
        /// Time is added before scaling, so the first frame already moves past startScale. The
        /// progress passed to func can exceed 1 on the last frame, and endScale then overwrites
        /// that value. For example, with time 0.5 and frames of 0.2 s, progress is 0.4, then 0.8,
        /// then 1.2, after which the scale is set to endScale.
        /// </summary>
        public void Update()
        {
            if (go == null)
            {
                Cancel();
                return;
            }

            timeElapsed += Time.deltaTime;
            go.transform.localScale = new Vector3(func(startScale.x, endScale.x, timeElapsed / time), func(startScale.y, endScale.y, timeElapsed / time), func(startScale.z, endScale.z, timeElapsed / time));

            if (timeElapsed >= time)
            {
                go.transform.localScale = endScale;
                Complete();
            }
        }

        protected override void OnComplete()
        {
            
        }
    }
}
