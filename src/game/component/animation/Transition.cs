/*
 * Serializable entry pairing an Animator clip name with the flag values under which the custom
 * animators play it.
 */
using System;
using UnityEngine;

namespace Assets.game.component.animation
{
    [Serializable()]
    public class Transition
    {
        public string name;
        public int direction;
        public bool oneArm;
        public bool run;
        public bool live;
        public bool attackIn;
        public bool attack;
        public bool attackOut;
        public bool hit;
        public string clipName;
    }
}
