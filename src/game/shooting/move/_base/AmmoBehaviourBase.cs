/*
 * Shared base for projectile movement. It keeps the owning ammo, its config node and start
 * parameters, and the speed multipliers that subclasses combine through CalcSpeed. Subclasses
 * supply CalcPosition, Refrect and Invert.
 */
using Assets.game.shooting.ammo._base;
using TalteRel.unityEngine;
using TalteRel.unityEngine._base;
using TalteRel.common;
using TalteRel.unityEngine.behaviour;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.game.shooting.move._base
{
    public abstract class AmmoBehaviourBase : ControlLoopBehaviour
    {
        protected RawNode node;
        protected Dictionary<string, object> initialParams;
        protected AmmoBase ammo;
        public Vector2 initalSpeed { get; set; }
        public float speedFactor { get; set; }
        public float speedFactor1 { get; set; }
        public string type { get; private set; }
        public bool isReflected;
        protected float additionSpeed;

        public virtual void MoveToPosition(Vector2 position)
        {
        }

        public void ResetAdditionSpeed()
        {
            additionSpeed = 1f;
        }

        /// <summary>
        /// Product of initalSpeed and all three factors: initalSpeed (2, 0) with default factors
        /// and additionSpeed still 3 gives (6, 0).
        /// </summary>
        protected Vector3 CalcSpeed()
        {
            return initalSpeed * speedFactor * additionSpeed * speedFactor1;
        }

        public abstract void Refrect(Vector2 normal);

        public abstract void Invert();

        /// <summary>
        /// By default a behaviour never reports completion.
        /// </summary>
        public virtual bool Complete()
        {
            return false;
        }

        public abstract void CalcPosition();


        protected AmmoBehaviourBase(AmmoBase ammo, RawNode node, Dictionary<string, object> initialParams)
        {
            type = node.GetString("type", string.Empty);
            this.ammo = ammo;
            this.initialParams = initialParams;
            this.node = node;
            var factor = 1f;
            speedFactor1 = speedFactor = factor;            
            // Starts at 3 and stays there until ResetAdditionSpeed sets it to 1.
            additionSpeed = 3f;
        }

        public override void Drop()
        {
            //もう落とされていたら何もしない（処理を中断する）
            if (dropped)
                return;

            this.ammo = null;

            base.Drop();
        }
    }
}
