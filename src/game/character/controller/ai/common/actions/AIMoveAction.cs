/*
 * Walks the character to a fixed point through the shared walker. The first Update sets the
 * destination and subscribes to path events. Later Updates drive the walker manually, sync the run
 * animation and speed, and optionally face the move direction. The action ends when the
 * destination is reached, when a timeout derived from the path length runs out, when the character
 * has not moved in two seconds, or when the destination is too far from the target.
 */
using Assets.game.character.controller.ai.common.aiData;
using Assets.game.util;
using Pathfinding;
using UnityEngine;

namespace Assets.game.character.controller.ai.common.actions
{
    public class AIMoveAction : AIActionBase
    {
        private readonly AIWorkObject data;
        private readonly float defaultSpeed;
        private float walkTimeoutCounter;
        private readonly bool moveInDirection;
        private readonly Vector2 point;
        private bool init;
        private float maxDistance = -1;
        private Vector2 lastPosition;
        private float checkPositionTimeCounter;

        public AIMoveAction(AIWorkObject data, Vector2 point, float speed, bool moveInDirection)
        {
            this.point = point;
            this.moveInDirection = moveInDirection;
            this.data = data;
            defaultSpeed = speed;
        }

        /// <summary>
        /// Called after construction: a point outside the patrol radius is kept only with the given
        /// probability; otherwise the action is done before it starts.
        /// </summary>
        public void IsWalkBeyongPatrol(Vector2 startLocation, float patrolRadius, float walkBeyongPatrolProbability)
        {
            if (Vector2.Distance(point, startLocation) > patrolRadius && !RandomUtil.Check(walkBeyongPatrolProbability))
                isDone = true;
        }

        /// <summary>
        /// Keeps the move only with the given probability.
        /// </summary>
        public void IsSeeAndMove(float seeAndMoveProbability)
        {
            if (!RandomUtil.Check(seeAndMoveProbability))
                isDone = true;
        }

        /// <summary>
        /// A positive distance ends the move once the walker's destination is at least that far
        /// from the target; the default -1 disables the check.
        /// </summary>
        public void SetMaxDistanceFromDestinationPoint(float distance)
        {
            maxDistance = distance;
        }

        private void WalkerOnPathDestinationReached(Path path)
        {
            isDone = true;
        }

        private void WalkerOnPathCalculate(Path path)
        {
            var speed = data.self.controller.GetSpeed(defaultSpeed);
            // The timeout is travel time plus half a second; for example, a 6-unit path at speed 3
            // gives 2.5 seconds.
            var count = path.GetTotalLength() / speed;
            walkTimeoutCounter = count + 0.5f;
            checkPositionTimeCounter = 2f;
            lastPosition = data.self.GetPosition();
        }

        public override void Update()
        {
            if (!init)
            {
                data.walker.SetDestination(point);
                data.walker.pathCalculate += WalkerOnPathCalculate;
                data.walker.pathDestinationReached += WalkerOnPathDestinationReached;
                init = true;
            }
            // While the walker is blocked, no counters advance, so neither timeout can end the
            // action.
            if (data.walker.blocked)
                return;
            data.self.subCharacterView.customAnimator.run = data.walker.move;
            data.walker.SetSpeed(data.self.controller.GetSpeed(defaultSpeed));
            data.walker.ManulUpdate();
            if (data.walker.move && moveInDirection)
                data.SetDirection(this, data.walker.direction);
            walkTimeoutCounter -= Time.deltaTime;
            if (walkTimeoutCounter <= 0 || !IsValidDestinationPoint())
                isDone = true;

            checkPositionTimeCounter -= Time.deltaTime;
            // Every two seconds the position is compared with the last sample; moving less than
            // 0.01 units counts as stuck and ends the action.
            if (checkPositionTimeCounter < 0)
            {
                checkPositionTimeCounter = 2f;
                if (Vector2.Distance(data.self.GetPosition(), lastPosition) < 0.01f)
                    isDone = true;
                else
                    lastPosition = data.self.GetPosition();
            }
        }

        protected bool IsValidDestinationPoint()
        {
            return !(maxDistance > 0) ||
                   data.target == null ||
                   Vector2.Distance(data.walker.destinationPoint, data.target.GetPosition()) < maxDistance;
        }

        public override void OnLooseControl()
        {
            isDone = true;
            data.self.subCharacterView.customAnimator.run = false;
            data.walker.CancelCurrentPath();
        }

        public override void OnEnableControl()
        {

        }

        public override void Drop()
        {
            if (dropped)
                return;
            data.self.subCharacterView.customAnimator.run = false;
            // The walker is shared by the character's actions, so a dropped one lets go of it.
            data.walker.pathCalculate -= WalkerOnPathCalculate;
            data.walker.pathDestinationReached -= WalkerOnPathDestinationReached;
            base.Drop();
        }
    }
}
