/*
 * Homing projectile that moves by transform. A timer runs LockTarget to find the nearest living
 * character on the opposing layer, and while a target is held CalcPosition turns the heading
 * toward it at a limited angular speed. After lockTime the target is cleared and the projectile
 * keeps its last heading.
 */
using Assets.game.character;
using Assets.game.character.controller.ai;
using Assets.game.shooting.ammo._base;
using Assets.game.shooting.move._base;
using TalteRel.unityEngine;
using TalteRel.unityEngine._base;
using TalteRel.unityEngine.extension;
using TalteRel.unityEngine.utils;
using TalteRel.common;
using System.Collections.Generic;
using UnityEngine;
using Assets.game.character.subCharacter._base;

//она должна лететь в сторону ближайшего врага с определенной скоростью поворота

namespace Assets.game.shooting.move
{
    public class AutoSearchAmmoBehaviour : AmmoBehaviourBase
    {
        private Timer timer;

        private readonly float searchRange;
        private readonly CachedComponents cachedComponents;
        private readonly float scalarSpeed;
        private readonly float lockTime;
        private readonly float angularSpeed;

        private CharacterView target;

        public AutoSearchAmmoBehaviour(AmmoBase ammo, RawNode node, Dictionary<string, object> initialParams) : base(ammo, node, initialParams)
        {
            angularSpeed = node.GetFloat("angular_speed", 0);
            lockTime = node.GetFloat("lock_time", 0);
            scalarSpeed = node.GetFloat("speed", 0);
            searchRange = node.GetFloat("search_range", 0);
            initalSpeed = (((Vector3)initialParams["vector"]).normalized.ToV3() * scalarSpeed);
            // Runs LockTarget after 0.1; this timer is dropped once a target is found.
            timer = Timer.Create(0.1f, LockTarget, this, false);
            cachedComponents = ammo.main.GetCachedComponents(); 
        }

        private void LockTarget()
        {
            var ownerLayer = ammo.ownerLayer;
            int[] layers;
            // Ally-owned ammo looks for enemies and enemy-owned ammo for allies; any other owner
            // layer searches both.
            if (ownerLayer == Layers.ALLY_COLLIDER)
            {
                layers = new[] { Layers.ENEMY_COLLIDER };
            }
            else if (ownerLayer == Layers.ENEMY_COLLIDER)
            {
                layers = new[] { Layers.ALLY_COLLIDER };
            }
            else
            {
                layers = new[] { Layers.ALLY_COLLIDER, Layers.ENEMY_COLLIDER };
            }
            target = AIUtils.GetNearWithHealth(ammo.main.transform.position, searchRange, layers);
            if (target != null)
            {
                // The target is held only for lockTime; with the search timer dropped, no new
                // target is sought afterwards.
                Timer.Create(lockTime, () => target = null, this, true);
                timer.Drop();
            }
        }

        /// <summary>
        /// Hitting a surface ends the behaviour instead of bouncing it.
        /// </summary>
        public override void Refrect(Vector2 normal)
        {
            Drop();
        }

        public override void Invert()
        {

        }

        private float GetAngle(Vector2 direction)
        {
            var init = Vector2.SignedAngle(direction, Vector2.right);
            if (init > 0)
            {
                return 360 - init;
            }
            else
            {
                return -init;
            }
        }

        public override void CalcPosition()
        {
            if (target != null)
            {
                // A dead target is released, and the projectile skips moving for that frame.
                if (target.character.subCharacter.health.healthAmount <= 0)
                {
                    target = null;
                    return;
                }
                var subCharacterView = target.subCharacterView;
                var difference = subCharacterView.mainObj.transform.position - cachedComponents.transform.position;
                var q0 = Quaternion.Euler(0, 0, GetAngle(initalSpeed));
                var q1 = Quaternion.Euler(0, 0, GetAngle(difference));
                // Each frame's turn is limited to deltaTime × angularSpeed degrees; the new
                // velocity uses scalarSpeed and speedFactor only, not speedFactor1 or
                // additionSpeed.
                var q = Quaternion.RotateTowards(q0, q1, Time.deltaTime * angularSpeed);
                initalSpeed = (Vector2)(q * Vector3.right * scalarSpeed * speedFactor);
                cachedComponents.transform.rotation = q;
            }
            cachedComponents.transform.position += initalSpeed.ToV3() * Time.deltaTime;
        }

        public override void Drop()
        {
            if (dropped)
            {
                return;
            }
            target = null;
            base.Drop();
        }
    }
}
