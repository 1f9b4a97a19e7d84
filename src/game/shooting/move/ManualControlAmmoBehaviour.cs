/*
 * Steers a projectile toward the live crosshair. Each frame its heading turns toward the target by
 * at most a fixed angular rate, the velocity is rebuilt from that heading, and the ammo moves
 * along it. A timer set at construction marks the ammo complete after its configured lifetime.
 */
using UnityEngine;
using Assets.game.common;
using Assets.game.manager;
using System.Collections.Generic;
using Assets.game.shooting.ammo._base;
using TalteRel.unityEngine.@extension;
using TalteRel.unityEngine.utils;
using TalteRel.unityEngine;
using TalteRel.common;
using Assets.game.shooting.move._base;

namespace Assets.game.shooting.move {
    public class ManualControlAmmoBehaviour : AmmoBehaviourBase {
        readonly CachedComponents cachedComponents;

        readonly float scalarSpeed;
        readonly float angularSpeed;

        bool completed = false;

        public ManualControlAmmoBehaviour(AmmoBase ammo, RawNode node, Dictionary<string, object> initialParams) : base(ammo, node, initialParams) {
            angularSpeed = node.GetFloat("angular_speed");
            scalarSpeed = node.GetFloat("speed");
            // Only the direction of the passed "vector" is kept; its length is replaced by the
            // configured speed.
            initalSpeed = ((Vector3) (initialParams["vector"])).normalized * scalarSpeed;

            cachedComponents = ammo.main.GetCachedComponents();
            Timer.Create(node.GetFloat("life_time"), () => completed = true, this);
        }

        public override bool Complete() {
            return completed;
        }

        /// <summary>
        /// Converts a direction to its counterclockwise angle from +x in degrees: up gives a
        /// SignedAngle of −90 and so 90, down gives +90 and so 270.
        /// </summary>
        private float GetAngle(Vector2 direction) {
            float angle = Vector2.SignedAngle(direction, Vector2.right);
            if (angle > 0) {
                return 360 - angle;
            } else {
                return -angle;
            }
        }

        public override void Refrect(Vector2 normal) {
        }

        public override void Invert() {
        }

        public override void CalcPosition() {
            Vector2 target = ((Vector3) CursorHelper.crosshairPoint).ToV2() - cachedComponents.transform.position.ToV2();

            Quaternion start = Quaternion.Euler(0, 0, GetAngle(initalSpeed));
            Quaternion end = Quaternion.Euler(0, 0, GetAngle(target));

            // Turns by at most deltaTime × angularSpeed degrees and stops exactly on the target
            // heading. For example, 0.02 s × 180 gives 3.6° per frame.
            Quaternion lerped = Quaternion.RotateTowards(start, end, Time.deltaTime * angularSpeed);

            // Speed is rebuilt from scalarSpeed every frame, so speedFactor scales only this
            // frame's step and does not compound.
            initalSpeed = (lerped * Vector3.right) * scalarSpeed * speedFactor;
            cachedComponents.transform.rotation = lerped;
            cachedComponents.transform.position += initalSpeed.ToV3() * Time.deltaTime;
        }
    }
}
