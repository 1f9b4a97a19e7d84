/*
 * Animator contract with the current state as both a name and a hash, a direction, and the boolean
 * flags oneArm, run, live, attack, attackIn and attackOut. It also has two read-only normalized
 * times, hit animation, a forced update, clip length lookup and speed setting.
 */
namespace Assets.game.component.animation {
    public interface ICustomAnimator {
        string currentState { get; set; }
        int currentStateHash { get; set; }

        int direction { get; set; }
        bool oneArm { get; set; }

        bool run { get; set; }

        bool live { get; set; }
        bool attack { get; set; }

        bool attackIn { get; set; }

        bool attackOut { get; set; }

        float normalizedTime01 { get; }

        float normalizedTime { get; }

        void SetHitAnimation();

        void ForceUpdate();

        float GetLength(string animationClipName);

        void SetAnimatorSpeed(float speed);
    }
}
