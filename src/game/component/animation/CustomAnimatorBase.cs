/*
 * Chooses and plays Animator states from a list of transitions, matching the flags callers set on
 * this component against each transition's flags. Each Update walks the list in order and plays
 * the first match. While a hit is pending, only hit transitions are considered. The hit clears
 * once that clip's normalized time reaches 1, or once the character is no longer live.
 * PlayAnimation restarts the Animator only when the chosen transition differs from the current
 * one, and it raises onPlay with the clip name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.game.component.animation
{
    [RequireComponent(typeof(Animator))]
    public abstract class CustomAnimatorBase<T> : MonoBehaviour, ICustomAnimator where T : Transition
    {
        public List<T> transitions;

        public float normalizedTime01 { get; protected set; }
        public float normalizedTime { get; protected set; }

        protected T currentTransition;
        protected Animator animator;
        /// <summary>
        /// True when any transition in the list is marked hit. Without one, SetHitAnimation does
        /// nothing.
        /// </summary>
        private bool hasHitAnimation;

        private event Action<string, float> _onPlay;

        public event Action<string, float> onPlay
        {
            add { _onPlay += value; }
            remove { _onPlay -= value; }
        }

        public string currentState { get; set; }
        public int currentStateHash { get; set; }
        public int direction { get; set; }
        public bool oneArm { get; set; }
        public bool run { get; set; }
        public bool live { get; set; }
        public bool attack { get; set; }
        public bool attackIn { get; set; }
        public bool attackOut { get; set; }
        private bool hit { get; set; }

        void Awake()
        {
            animator = GetComponent<Animator>();
            
            if (this.transitions.Count > 0)
            {
                currentTransition = transitions[0];
            }

            for (var i = 0; i < transitions.Count; i++)
            {
                var transition = transitions[i];
                if (transition.hit)
                {
                    hasHitAnimation = true;
                    break;
                }
            }
        }

        public void SetHitAnimation()
        {
            if (hasHitAnimation) hit = true;
        }

        /// <summary>
        /// Clearing currentTransition makes the next match count as new, so the Animator plays the
        /// state again even if the flags pick the same transition.
        /// </summary>
        public void ForceUpdate()
        {
            currentTransition = null;
            Update();
        }

        /// <summary>
        /// Matches only when all seven flags equal this component's values. The hit flag is not
        /// compared here. Subclasses add their own flags with a further and.
        /// </summary>
        protected virtual bool CompareState(T t)
        {
            var run = t.run == this.run;
            var direction = t.direction == this.direction;
            var oneArm = t.oneArm == this.oneArm;
            var live = t.live == this.live;
            var attack = t.attack == this.attack;
            var attackIn = t.attackIn == this.attackIn;
            var attackOut = t.attackOut == this.attackOut;

            return attack && live && oneArm && run && direction && attackIn && attackOut;
        }

        /// <summary>
        /// Hit transitions match on live, oneArm and direction only; run and the attack flags are
        /// ignored.
        /// </summary>
        protected virtual bool CompareHitState(T t)
        {
            var direction = t.direction == this.direction;
            var oneArm = t.oneArm == this.oneArm;
            var live = t.live == this.live;
            if (t.hit && live && oneArm)
            {
                return direction;
            }

            return false;
        }

        void Update()
        {
            for (var i = 0; i < transitions.Count; i++)
            {
                var transition = transitions[i];
                // A character that is not live drops any pending hit, so the normal matching
                // branch runs.
                if(!live)
                    hit = false;
                if (hit)
                {
                    if (CompareHitState(transition))
                    {

                        var normalizedTime = PlayAnimation(transition);
                        // The hit ends once the clip has played through once, at normalized time 1
                        // or more. On the next frame, normal matching resumes.
                        if (normalizedTime >= 1)
                        {
                            hit = false;
                        }
                        // Both branches stop at the first match, so list order decides between
                        // transitions whose flags all match.
                        break;

                    }
                }
                else if (CompareState(transition))
                {
                    PlayAnimation(transition);
                    break;
                }
            }
        }
    
        /// <summary>
        /// Returns the length in seconds of the named clip from the controller's clips, and throws
        /// when no clip has that name.
        /// </summary>
        public float GetLength(string animationClipName)
        {
            var clips = animator.runtimeAnimatorController.animationClips;
            foreach (AnimationClip t in clips)
            {
                if (t.name == animationClipName)
                {
                    return t.length;
                   
                }
            }
            throw new Exception("clip not found");
        }

      public  void SetAnimatorSpeed(float speed)
        {
            animator.speed = speed;
        }

        float PlayAnimation(T t)
        {
            var stateInfo = animator.GetCurrentAnimatorStateInfo(0);



            // For the same transition, progress is reported only while the Animator is in the
            // expected state; otherwise 0 is returned. A raw time of 2.3 gives normalizedTime01 =
            // 0.3.
            if (t == currentTransition)
            {
                if (currentStateHash != stateInfo.shortNameHash) return 0;
                normalizedTime = stateInfo.normalizedTime;
                normalizedTime01 = stateInfo.normalizedTime % 1;
                return stateInfo.normalizedTime;
            }

            // When the direction changes and the run flag is unchanged, or when both transitions
            // are attacks, the new clip starts at the old clip's phase. For example, 0.3 through a
            // loop continues at 0.3 instead of 0. Hit transitions start from 0.
            float startTime = 0;
            if (currentTransition != null && !t.hit)
            {
                if (currentTransition.direction != t.direction)
                {
                    if (currentTransition.run == t.run)
                    {
                        startTime = normalizedTime01;
                    }
                    else
                    {
                        if (currentTransition.attack == t.attack && t.attack)
                            startTime = normalizedTime01;
                    }
                }

            }

            currentTransition = t;
            normalizedTime01 = 0;
            normalizedTime = 0;

            // A missing state is only logged; Play is still called with its hash.
            if (!animator.HasState(0, Animator.StringToHash(t.clipName)))
            {
                Debug.LogError(animator.gameObject.transform.parent.parent.gameObject.name + " " + t.clipName);
            }
            currentStateHash = Animator.StringToHash(t.clipName);
            animator.Play(currentStateHash, 0, startTime);

            currentState = t.clipName;
            // The length passed to onPlay comes from the state info read before Play was called.
            if (_onPlay != null) _onPlay(t.clipName, stateInfo.length);
            return 0;
        }
    }
}
