/*
 * Moves a RectTransform's anchoredPosition linearly from a start to localEnd over a fixed time. A
 * zero time snaps to the end at once. Otherwise OnRun applies the given start or reads the current
 * one, and Update lerps by elapsed fraction.
 */
using TalteRel.unityEngine.behaviour;
using TalteRel.unityEngine.loop;
using UnityEngine;

namespace Assets.game.future
{
    public class TranslateUILocalTimeFuture : FutureBehaviour
    {

        //объект RectTransform
        public RectTransform gameObject { get; private set; }
        private readonly Vector2 localEnd;
        private Vector2 localStart;

        private readonly float time;
        private float timeElapsed;
        private readonly bool currentPos;

        public TranslateUILocalTimeFuture(RectTransform gameObject, Vector2 localStart, Vector2 localEnd, float time)
        {
            this.localStart = localStart;
            this.time = time;
            this.localEnd = localEnd;
            this.gameObject = gameObject;
        }

        /// <summary>
        /// currentPos makes OnRun take the start from anchoredPosition when it runs, not when the
        /// future is built.
        /// </summary>
        public TranslateUILocalTimeFuture(RectTransform gameObject, Vector2 localEnd, float time)
        {
            currentPos = true;
            this.time = time;
            this.localEnd = localEnd;
            this.gameObject = gameObject;
        }

        protected override void OnRun()
        {
            //проверяем время; если ноль, то сразу ставим в конечную позицию
            if (Mathf.Approximately(time, 0))
            {
                gameObject.anchoredPosition = localEnd;
                Complete();
                return;
            }

            // The explicit start is applied only after the zero-time check, so a zero-time move
            // never shows it.
            if (!currentPos)
            {
                gameObject.anchoredPosition = localStart;
            }
            else
            {
                localStart = gameObject.anchoredPosition;
            }
            //обновление
            LoopOn(Loops.UPDATE, Update);
            Play();
        }

        /// <summary>
        /// Update uses scaled Time.deltaTime, so unlike the speed-based UI mover, this motion slows
        /// or stops with Time.timeScale.
        /// </summary>
        public void Update()
        {
            if (gameObject == null)
            {
                Cancel();
                return;
            }
            //счетчик времени
            timeElapsed += Time.deltaTime;
            //обработка времени 
            var process = timeElapsed / time;
            //проверяем
            if (process >= 1)
            {
                // The exact end is written, so the final frame never lands short of or past
                // localEnd.
                gameObject.anchoredPosition = localEnd;
                Complete();
                return;
            }
            //интерполяция позиции RectTransform
            var pos = Vector3.Lerp(localStart, localEnd, process);

            // For example, with time 1, start (0,0) and end (100,50), an elapsed time of 0.2 gives
            // (20,10).
            gameObject.anchoredPosition = pos;


        }

        protected override void OnComplete()
        {
            
        }
    }
}
