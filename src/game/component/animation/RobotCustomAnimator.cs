/*
 * Animator whose transitions must also match the eat flag, on top of the base flag checks.
 */
namespace Assets.game.component.animation
{
    public class RobotCustomAnimator : CustomAnimatorBase<RobotTransition>
    {
        public bool eat { get; set; }

        protected override bool CompareState(RobotTransition t)
        {
            return (base.CompareState(t) && t.eat == eat);
        }
    }
}
