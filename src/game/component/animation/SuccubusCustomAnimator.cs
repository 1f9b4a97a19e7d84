/*
 * Animator whose transitions must also match the summon flag, in addition to the base flag checks.
 */
namespace Assets.game.component.animation
{
    public class SuccubusCustomAnimator : CustomAnimatorBase<SuccubusTransition>
    {
        public bool summon { get; set; }

        protected override bool CompareState(SuccubusTransition t)
        {
            return (base.CompareState(t) && t.summon == summon);
        }
    }
}
