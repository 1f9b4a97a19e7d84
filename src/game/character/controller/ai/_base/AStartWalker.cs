/*
 * Drives a character along A* Pathfinding paths. It adds AILerp and SimpleSmoothModifier to the
 * character object and uses the Seeker already on it. SetDestination requests a path
 * asynchronously, and Callback stores a successful path and enables movement. The owner must call
 * ManulUpdate every tick to advance AILerp, record the per-tick direction and raise
 * pathDestinationReached, after which the path is cleared. Drop cancels any path and disables the
 * components.
 */
using Assets.game.character.subCharacter._base;
using TalteRel.unityEngine._base;
using Pathfinding;
using UnityEngine;
using static TalteRel.unityEngine.utils.VectorUtil;

namespace Assets.game.character.controller.ai._base
{
    public class AStartWalker : DroppableItemBase
    {
        private readonly AILerp aiLerp;
        private readonly Seeker seeker;
        private readonly SimpleSmoothModifier smooth;
        private SubCharacterBaseView subCharacter;
        /// <summary>
        /// True from SetDestination until the path callback runs, whether that path succeeded or
        /// failed.
        /// </summary>
        public bool blocked { get; private set; }
        public Vector3 destinationPoint { get; private set; }

        public Vector3 position => subCharacter.mainObj.transform.position;
        public Vector3 direction { get; private set; }
        private Vector3 lastPosition;
        private Path current;

        public event OnPathDelegate pathCalculate;
        public event OnPathDelegate pathDestinationReached;

        /// <summary>
        /// True from a successful callback until the destination is reached or the path is
        /// cancelled.
        /// </summary>
        public bool move => current != null;

        public AStartWalker(SubCharacterBaseView subCharacter)
        {
            aiLerp = subCharacter.mainObj.AddComponent<AILerp>();
            aiLerp.interpolatePathSwitches = false;
            // The Seeker is not added here, so it must already be on the object.
            seeker = subCharacter.mainObj.GetComponent<Seeker>();
            smooth = subCharacter.mainObj.AddComponent<SimpleSmoothModifier>();
            smooth.smoothType = SimpleSmoothModifier.SmoothType.Simple;
            smooth.uniformLength = false;
            smooth.subdivisions = 0;
            smooth.iterations = 1;
            smooth.strength = 0.5f;
            aiLerp.enableRotation = false;
            this.subCharacter = subCharacter;
        }

        public void ManulUpdate()
        {
            if (current == null)
            {
                return;
            }

            aiLerp.ManualUpdate();

            // Displacement since the previous tick, not normalized. While there is no path the
            // method returns early and direction keeps its last value.
            direction = position - lastPosition;

            if (aiLerp.targetReached)
            {
                pathDestinationReached?.Invoke(current);

                current = null;
                aiLerp.canMove = false;
            }

            lastPosition = position;
        }

        public void SetSpeed(float speed)
        {
            aiLerp.speed = speed;
        }

        public void SetDestination(UnityEngine.Vector2 dest)
        {
            lastPosition = position;
            blocked = true;
            destinationPoint = dest;
            seeker.StartPath(subCharacter.mainObj.transform.position, dest, Callback);
        }

        /// <summary>
        /// On error only blocked is cleared, and any path already in current keeps being followed.
        /// </summary>
        private void Callback(Path p)
        {
            if (!p.error)
            {
                aiLerp.canMove = true;
                current = p;
                pathCalculate?.Invoke(p);
            }
            blocked = false;
        }

        /// <summary>
        /// A seeker request is cancelled only when a path is active or pending; movement is stopped
        /// either way.
        /// </summary>
        public void CancelCurrentPath()
        {
            if (current != null || blocked)
            {
                seeker.CancelCurrentPathRequest();
            }

            current = null;
            aiLerp.canMove = false;
        }

        /// <summary>
        /// The added components are disabled, not removed, and event subscribers are cleared so
        /// they are no longer referenced.
        /// </summary>
        public override void Drop()
        {
            if (dropped)
            {
                return;
            }

            CancelCurrentPath();
            subCharacter = null;
            smooth.enabled = false;
            aiLerp.enabled = false;
            seeker.enabled = false;
            pathCalculate = null;
            pathDestinationReached = null;
            base.Drop();
        }
    }
}
