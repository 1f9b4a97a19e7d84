/*
 * Transition entry with an extra eat flag, matched by the robot animator.
 */
using System;
using UnityEngine;

namespace Assets.game.component.animation
{
    [Serializable()]
    public class RobotTransition:Transition
    {
        public bool eat;
    }
}
