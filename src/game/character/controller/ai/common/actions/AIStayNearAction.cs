/*
 * Keeps the character near its owner while it has no target. After more than a second without a
 * target, it faces the owner. Every half second it checks the distance and raises moveToOwner when
 * the owner is farther than checkDistance.
 */
using System;
using Assets.game.character.controller.ai.common.aiData;
using UnityEngine;

namespace Assets.game.character.controller.ai.common.actions
{
    class AIStayNearAction : AIActionBase
    {
        private AIWorkObject data;
        private float timeWithoutTarget;
        private float checkPositionCounter;
        private float checkDistance;

        public AIStayNearAction(AIWorkObject data, float checkDistance)
        {
            this.checkDistance = checkDistance;
            this.data = data;
        }

        public override void Update()
        {
            // Any frame with a target resets the idle timer, so the owner-follow logic restarts
            // its one-second delay.
            if (data.target == null)
            {
                timeWithoutTarget += Time.deltaTime;
                if (timeWithoutTarget > 1)
                {
                    data.SetCurrentDirectionToOwner(this, true);

                    checkPositionCounter += Time.deltaTime;
                    if (checkPositionCounter > 0.5f)
                    {
                        checkPositionCounter = 0;
                        // Requires data.owner to be set once the idle delay has passed.
                        if (Vector2.Distance(data.owner.GetPosition(), data.self.GetPosition()) > checkDistance)
                        {
                            if (moveToOwner != null)
                                moveToOwner();
                        }
                    }
                }
            }
            else timeWithoutTarget = 0;
        }

        public override void OnLooseControl()
        {

        }

        public override void OnEnableControl()
        {

        }

        public event Action moveToOwner;

        public override void Drop()
        {
            if (dropped)
                return;
            moveToOwner = null;
            base.Drop();
        }
    }
}
