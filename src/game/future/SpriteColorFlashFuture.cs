using TalteRel.unityEngine.behaviour;
using TalteRel.unityEngine.loop;
using UnityEngine;

namespace Assets.game.future
{
    /// <summary>
    /// Tints a sprite toward to and back to its original color. Each half of the flash takes time /
    /// 2.
    /// </summary>
    public class SpriteColorFlashFuture : FutureBehaviour
    {

        //время
        private readonly float time;
        //от какого цвета
        private Color from;
        private readonly Color to;

        private readonly SpriteRenderer renderer;
        //счетчик времени для анимации
        private float elapsed;

        public SpriteColorFlashFuture(SpriteRenderer renderer, Color to, float time)
        {
            this.renderer = renderer;
            this.to = to;
            this.time = time;
        }

        protected override void OnRun()
        {
            // The original color is captured at run time, and OnComplete restores it.
            from = renderer.color;
            if (Mathf.Approximately(time, 0))
            {
                Complete();
                return;
            }


            LoopOn(Loops.UPDATE, Update);
            Play();
        }

        private void Update()
        {
            //проверяем объект
            if (renderer == null || renderer.gameObject == null)
            {
                Cancel();
                return;
            }
            //прибавляем время
            elapsed += Time.deltaTime;

            // t runs from 0 to 2. With time 0.4, elapsed 0.1 gives t = 0.5, halfway to the tint,
            // and elapsed 0.3 gives 1.5, halfway back.
            var t = elapsed / time * 2;
            // проверяем , что анимация еще проигрывается
            if (t <= 1)
            {
                // если да или мы еще не достигли процесса 1, мы изменяем цвет спрайта
                renderer.color = Color.Lerp(from, to, t);
            }
            else
            {
                // и если нет,то возвращаем в исходное состояние
                renderer.color = Color.Lerp(to, from, t - 1);
            }


            if (t < 2)
            {
                return;
            }

            Complete();
        }

        protected override void OnComplete()
        {
            // Restores the captured color however the future ends, including the zero-time path.
            renderer.color = from;
        }
    }
}
