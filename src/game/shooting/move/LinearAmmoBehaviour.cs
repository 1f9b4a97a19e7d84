/*
 * Drives a projectile through its rigidbody in a straight line, optionally adding a sine wobble to
 * the velocity, and turns it to face initalSpeed.
 */
using Assets.game.character.model;
using Assets.game.shooting.ammo._base;
using Assets.game.shooting.move._base;
using TalteRel.unityEngine;
using TalteRel.unityEngine._base;
using TalteRel.unityEngine.extension;
using TalteRel.unityEngine.utils;
using TalteRel.common;
using System.Collections.Generic;
using UnityEngine;

//она должна лететь из точки А в точку Б с заранее известной скоростью

namespace Assets.game.shooting.move
{
    public class LinearAmmoBehaviour : AmmoBehaviourBase
    {
        private readonly CachedComponents cachedComponents;
        private float radius;
        private float factorA;
        private float elapsed;
        private float factorARnd, radiusRnd;
        private int invert = 1;

        public LinearAmmoBehaviour(AmmoBase ammo, RawNode node, Dictionary<string, object> initialParams) : base(ammo, node, initialParams)
        {
            radius = node.GetFloat("radius", 0);
            factorA = node.GetFloat("factorA", 0);
            factorARnd = node.GetFloat("factorARnd", 0);
            radiusRnd = node.GetFloat("radiusRnd", 0);

            // Randomizes around the configured value:
            // factorA 5 with factorARnd 2 gives a value between 4 and 6.
            if (factorARnd > 0)
            {
                factorA += Random.Range(0f, factorARnd) - (factorARnd / 2f);
            }

            if (radiusRnd > 0)
            {
                radius += Random.Range(0f, radiusRnd) - (radiusRnd / 2f);
            }

            if (node.GetBool("invert", false))
            { 
                invert = -1;
            }

            // initialParams must hold a Vector3 under "vector"; only its direction counts, scaled
            // by speed.
            initalSpeed = (((Vector3)initialParams["vector"]).normalized * node.GetFloat("speed", 0)).ToV3();
            cachedComponents = ammo.main.GetCachedComponents();
            cachedComponents.rigidbody2D.freezeRotation = true;
        }

        public override void Refrect(Vector2 normal)
        {
            initalSpeed = Vector2.Reflect(initalSpeed, normal);
        }

        public override void Invert()
        {
            initalSpeed = -initalSpeed;
        }


        public override void MoveToPosition(Vector2 position)
        {
            cachedComponents.rigidbody2D.MovePosition(position);
        }

        private float GetY()
        {
            // elapsed advances only while the wobble is active, since GetY is called only then;
            // factorA is cycles per unit of elapsed time, radius the amplitude, and invert flips
            // the side.
            elapsed += Time.deltaTime;
            return Mathf.Sin(elapsed * Mathf.PI * 2f * factorA) * radius * invert;
        }

        public override void CalcPosition()
        {
            var y = Vector3.zero;
            if (factorA > 0 && radius > 0)            
            {
                // The offset along Vector3.up is rotated into a frame looking along initalSpeed;
                // for flight along +x it stays along y, across the path. It is added to velocity,
                // not to position.
                y = Quaternion.LookRotation(initalSpeed) * (Vector3.up * GetY());
            }
            cachedComponents.rigidbody2D.velocity = (Vector2)(CalcSpeed() + y);

            var da = Vector2.SignedAngle(initalSpeed, Vector2.right);

            // Same 0..360 heading conversion: straight up gives 90 and straight down gives 270.
            var angle = da > 0 ? (360 - da) : -da;

            cachedComponents.transform.rotation = Quaternion.Euler(0, 0, angle);
        }
    }
}
