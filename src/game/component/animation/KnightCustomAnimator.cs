/*
 * Animator whose transitions must also match the shield flag, on top of the base flag checks.
 */
namespace Assets.game.component.animation
{
    public class KnightCustomAnimator : CustomAnimatorBase<KnightTransition>
    {
        public bool shield { get; set; }

        protected override bool CompareState(KnightTransition t)
        {
            return (base.CompareState(t) && t.shield == shield);
        }
    }
}
