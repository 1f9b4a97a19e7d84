/*
 * Transition entry with an extra summon flag, matched by the succubus animator.
 */
using System;
using UnityEngine;

namespace Assets.game.component.animation
{
    [Serializable()]
    public class SuccubusTransition : Transition
    {
        public bool summon;

    }
}
