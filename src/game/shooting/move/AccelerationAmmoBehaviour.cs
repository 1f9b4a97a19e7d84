/*
 * Moves a projectile through its rigidbody at a speed that changes linearly from start_speed
 * toward limit_speed, and turns it to face its direction of travel.
 */
using Assets.game.shooting.ammo._base;
using Assets.game.shooting.move._base;
using TalteRel.unityEngine;
using TalteRel.unityEngine.extension;
using TalteRel.unityEngine.utils;
using TalteRel.common;
using System.Collections.Generic;
using UnityEngine;

//она должна разгоняться

namespace Assets.game.shooting.move
{
    public class AccelerationAmmoBehaviour : AmmoBehaviourBase
    {
        private readonly float limitSpeed;
        private readonly float acceleration;
        private float time;
        private readonly float startSpeed;
        private readonly CachedComponents cachedComponents;

        public AccelerationAmmoBehaviour(AmmoBase ammo, RawNode node, Dictionary<string, object> initialParams) : base(ammo, node, initialParams)
        {
            startSpeed = node.GetFloat("start_speed", 0);
            acceleration = node.GetFloat("acceleration", 0);
            limitSpeed = node.GetFloat("limit_speed", 0);
            // Only the direction of initalSpeed matters later, because CalcPosition normalizes it
            // before applying currentSpeed.
            initalSpeed = (((Vector3)initialParams["vector"]).normalized * startSpeed).ToV3();
            cachedComponents = ammo.main.GetCachedComponents();
            cachedComponents.rigidbody2D.freezeRotation = true;
        }

        public override void Refrect(Vector2 normal)
        {
            initalSpeed = Vector3.Reflect(initalSpeed, normal);
        }

        public override void Invert()
        {
            initalSpeed = -initalSpeed;
        }

        public override void CalcPosition()
        {
            time += Time.deltaTime;
            float currentSpeed;
            // Positive acceleration caps speed at limitSpeed, otherwise it is floored there: start
            // 2, acceleration 4, limit 10 gives 6 after one second and 10 from two seconds on.
            // time is not reset by Refrect or Invert.
            if (acceleration > 0)
            {
                currentSpeed = Mathf.Min((acceleration * time) + startSpeed, limitSpeed);
            }
            else
            {
                currentSpeed = Mathf.Max((acceleration * time) + startSpeed, limitSpeed);
            }

            cachedComponents.rigidbody2D.velocity =
                initalSpeed.normalized * currentSpeed * speedFactor1 * speedFactor * additionSpeed;

            // Turns SignedAngle into a 0..360 heading: a direction straight up gives -90, so angle
            // 90; straight down gives 270.
            float da = Vector2.SignedAngle(initalSpeed, Vector2.right);

            var angle = da > 0 ? (360 - da) : -da;

            cachedComponents.transform.rotation = Quaternion.Euler(0, 0, angle);


        }
    }
}
