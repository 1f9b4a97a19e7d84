/*
 * Shows a knight's shield effect. Applying it raises the animator's shield flag and attaches a
 * charge progress bar to the character's main object. It then hooks the UPDATE loop so the bar
 * drains over time. Cancelling lowers the flag and drops the bar.
 */
using Assets.game.character;
using Assets.game.common;
using Assets.game.common.ui.progressBar;
using Assets.game.component.animation;
using TalteRel.unityEngine.loop;

namespace Assets.game.effect.behaviour.character.knight
{
    public class KnightShieldEffectView : EffectViewBase
    {
        private GameObjectProgressBar progressBar;
        /// <summary>
        /// Seconds added up from frame deltas since OnApply hooked the loop; this drives the bar's
        /// fill.
        /// </summary>
        private float elapsed;

        public KnightShieldEffectView(EffectBase effect, CharacterView characterView) : base(effect, characterView)
        {
        }

        protected override void OnApply(EffectBase obj)
        {
            characterView.subCharacterView.GetAnimator<KnightCustomAnimator>().shield = true;
            // The bar is created here and released by Drop in OnCancel.
            progressBar = new GameObjectProgressBar("prefab/ui/ChargePB", CurrentCanvas.CanvasRect(), characterView.subCharacterView.mainObj);
            progressBar.Create();
            LoopOn(Loops.UPDATE, Update);
            Play();
        }

        private void Update()
        {
            elapsed += UnityEngine.Time.deltaTime;
            // The fill falls from 1 toward 0 over the effect's total duration, tickTime times
            // ticksCount. For example, tickTime 0.5 and ticksCount 4 give 2 seconds, so after 0.5
            // seconds the bar sits at 1 - 0.25 = 0.75.
            progressBar.SetPosition(1f - elapsed / (effect.effectData.tickTime * effect.effectData.ticksCount));
        }

        protected override void OnTick(EffectBase obj)
        {
        }

        protected override void OnCancel(EffectBase obj)
        {
            characterView.subCharacterView.GetAnimator<KnightCustomAnimator>().shield = false;
            progressBar.Drop();
        }
    }
}
