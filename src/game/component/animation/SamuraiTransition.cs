/*
 * Transition entry with three skill flags, matched by the samurai animator.
 */
using System;
using UnityEngine;

namespace Assets.game.component.animation
{
    [Serializable()]
    public class SamuraiTransition : Transition
    {
        public bool skillOn;
        public bool skillOff;
        public bool skill;

    }
}
