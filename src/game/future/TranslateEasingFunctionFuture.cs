/*
 * Moves a GameObject's localPosition from start to end over time, shaping each axis with an easing
 * function picked in the constructor. The second constructor takes the start from the object's
 * local position at construction time, not at run time. OnRun puts the object at start and hooks
 * OnUpdate, which cancels if the object is gone and completes on reaching end.
 */
using TalteRel.unityEngine.behaviour;
using TalteRel.unityEngine.loop;
using UnityEngine;

namespace Assets.game.future
{
    public class TranslateEasingFunctionFuture : FutureBehaviour
    {

        private readonly GameObject gameObject;
        // переход из объекта
        private readonly Vector2 start;
        // переход в объет
        private readonly Vector3 end;
        //время за которое должен осуществиться переход объекта
        private readonly float time;
        //счетчк времени перехода по условию 
        private float counter;

        private readonly EasingFunction.Function func;

        public TranslateEasingFunctionFuture(GameObject gameObject, Vector2 start, Vector3 end, EasingFunction.Ease type, float time)
        {
            func = EasingFunction.GetEasingFunction(type);
            this.gameObject = gameObject;
            this.start = start;
            this.end = end;
            this.time = time;
        }

        /// <summary>
        /// start is read here, so any movement of the object between construction and Run is undone
        /// when OnRun sets it back to start.
        /// </summary>
        public TranslateEasingFunctionFuture(GameObject gameObject, Vector3 end, EasingFunction.Ease type, float time)
        {
            func = EasingFunction.GetEasingFunction(type);
            this.gameObject = gameObject;
            start = gameObject.transform.localPosition;
            this.end = end;
            this.time = time;
        }

        protected override void OnRun()
        {
            gameObject.transform.localPosition = start;

            LoopOn(Loops.UPDATE, OnUpdate);
            Play();
        }

        private void OnUpdate()
        {
            if (gameObject == null)
            {
                Cancel();
                return;
            }
            // For example, with time 1, linear easing, start (0,0) and end (4,2), a counter of
            // 0.25 gives the position (1,0.5). At a process of 1 or more, end is written exactly
            // and the future completes.
            counter += Time.deltaTime;
            var process = counter / time;

            if (process >= 1)
            {
                gameObject.transform.localPosition = end;
                Complete();
                return;
            }

            var x = func(start.x, end.x, process);
            var y = func(start.y, end.y, process);

            // Assigning a Vector2 sets z to 0 during the move, while the final frame writes end
            // with its own z.
            gameObject.transform.localPosition = new Vector2(x, y);
        }

        protected override void OnComplete()
        {

        }
    }
}
