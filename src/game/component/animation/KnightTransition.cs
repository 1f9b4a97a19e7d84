/*
 * Transition entry with an extra shield flag, matched by the knight animator.
 */
using System;
using UnityEngine;

namespace Assets.game.component.animation
{
    [Serializable()]
    public class KnightTransition:Transition
    {
        public bool shield;
    }
}
