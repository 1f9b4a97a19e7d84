/*
 * Simulates a bouncing throw: a separate mover object travels along the ground track, and the ammo
 * is drawn above it on a sine arc whose hops get shorter and faster. Complete turns true after
 * life_time, and Drop destroys the mover.
 */
using Assets.game.shooting.ammo._base;
using Assets.game.shooting.move._base;
using TalteRel.unityEngine;
using TalteRel.unityEngine._base;
using TalteRel.unityEngine.extension;
using TalteRel.unityEngine.utils;
using TalteRel.common;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.game.shooting.move
{
    public class GrenadeAmmoBehaviour : AmmoBehaviourBase
    {
        private readonly CachedComponents cachedComponents;

        private int bouncesCount;
        private int bounceCounter;
        private float bounceTime;
        private float bounceTimeCounter;
        private readonly GameObject mover;
        private bool complete;


        public GrenadeAmmoBehaviour(AmmoBase ammo, RawNode node, Dictionary<string, object> initialParams) : base(ammo, node, initialParams)
        {
            initalSpeed = (((Vector3)initialParams["vector"]).normalized * node.GetFloat("speed", 0)).ToV3();
            cachedComponents = ammo.main.GetCachedComponents();
            cachedComponents.rigidbody2D.freezeRotation = true;
            bounceTime = node.GetFloat("bounce_time", 0);
            mover = new GameObject("mover");
            bouncesCount = node.GetInt("bounces_count", 5);
            mover.transform.position = ammo.main.transform.position;
            Timer.Create(node.GetFloat("life_time", 0), () => complete = true, this, true);
        }

        public override void Refrect(Vector2 normal)
        {
            initalSpeed = Vector2.Reflect(initalSpeed, normal);
            // Setting the counter to a full hop makes the next CalcPosition finish the current hop
            // at ground level and start a new one from this point.
            bounceTimeCounter = bounceTime;
            mover.transform.position = cachedComponents.transform.position;
        }

        public override void Invert()
        {
            initalSpeed = -initalSpeed;
        }

        public override bool Complete()
        {
            return complete;
        }

        public override void CalcPosition()
        {
            if (bounceCounter > bouncesCount)
            {
                return;
            }
            // Each hop advances faster, at rate bounceCounter + 1, and bounceTime shrinks by 0.8:
            // with bounceTime 1, hop one lasts 1, hop two 0.4 and hop three about 0.21. After
            // bouncesCount + 1 hops the grenade stops moving.
            bounceTimeCounter += Time.deltaTime * (bounceCounter + 1);
            var t = bounceTimeCounter / bounceTime;
            if (t >= 1f)
            {
                t = 1f;
                bounceTime *= 0.8f;
                bounceTimeCounter = 0;
                bounceCounter++;
            }
            // The height is 0.1 for the first hop and 0.02 for every later one.
            var range = 0.1f - 0.03f * bounceCounter;
            if (range < 0 || bounceCounter > 0)
            {
                range = 0.02f;
            }

            mover.transform.position += (CalcSpeed()).ToV3() * Time.deltaTime;
            cachedComponents.transform.position = mover.transform.position + Vector3.up * Mathf.Sin(Mathf.PI * t) * range;
        }

        public override void Drop()
        {
            if (dropped)
            {
                return;
            }
            Object.Destroy(mover);
            base.Drop();
        }
    }
}
