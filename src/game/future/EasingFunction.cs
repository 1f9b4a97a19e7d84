/*
 * Interpolates between two floats along a chosen curve: GetEasingFunction turns an Ease value into
 * a Function delegate, which callers invoke with start, end and progress.
 */
using UnityEngine;

namespace Assets.game.future
{
    /// <summary>
    /// Easing curves: each function maps progress value from 0 to 1 onto the way from start to end.
    /// </summary>
    public static class EasingFunction
    {
        public enum Ease
        {
            Linear,
            EaseOutBack,
            EaseInOutBack
        }

        public delegate float Function(float start, float end, float value);

        // Overshoot of the back curves, about 10%.
        private const float BACK = 1.70158f;

        /// <summary>
        /// Any value without its own case, Linear included, falls through to Linear.
        /// </summary>
        public static Function GetEasingFunction(Ease ease)
        {
            switch (ease)
            {
                case Ease.EaseOutBack:
                    return EaseOutBack;
                case Ease.EaseInOutBack:
                    return EaseInOutBack;
                default:
                    return Linear;
            }
        }

        private static float Linear(float start, float end, float value)
        {
            return Mathf.Lerp(start, end, value);
        }

        /// <summary>
        /// Shifting value to value - 1 makes 0 return start and 1 return end; at 0.5 the factor is
        /// 0.25 * 0.35079 + 1 ≈ 1.088, already past end.
        /// </summary>
        private static float EaseOutBack(float start, float end, float value)
        {
            end -= start;
            value -= 1;
            return end * (value * value * ((BACK + 1) * value + BACK) + 1) + start;
        }

        /// <summary>
        /// Doubling value splits the run: below 0.5 the first branch eases in with a dip below
        /// start; at exactly 0.5 the second branch gives the midpoint.
        /// </summary>
        private static float EaseInOutBack(float start, float end, float value)
        {
            float s = BACK * 1.525f;
            end -= start;
            value /= .5f;
            if (value < 1)
            {
                return end * 0.5f * (value * value * ((s + 1) * value - s)) + start;
            }
            value -= 2;
            return end * 0.5f * (value * value * ((s + 1) * value + s) + 2) + start;
        }
    }
}
