/*
 * Animator whose transitions must also agree on the skill, skillOn and skillOff flags, beyond the
 * base checks, before one is played.
 */
namespace Assets.game.component.animation
{
    public class SamuraiCustomAnimator : CustomAnimatorBase<SamuraiTransition>
    {
        public bool skillOn { get; set; }
        public bool skillOff { get; set; }
        public bool skill { get; set; }

        protected override bool CompareState(SamuraiTransition t)
        {
            return (base.CompareState(t) && t.skill == skill && t.skillOn == skillOn && t.skillOff == skillOff);
        }
    }
}
