/*
 * Reads trap settings on top of the shared AI settings, each defaulting to 0: the facing given to
 * the rotate action, the rotation speed, the delay between bursts and how long each burst fires.
 */
using Assets.game.character.controller.ai.common.aiData;
using TalteRel.common;

namespace Assets.game.character.controller.ai.enemy.trap
{
    public class AITrapDataDescription : AIWorkObjectDescription
    {
        public readonly float shotPeriod;
        public readonly float shotTime;
        public readonly float rotationSpeed;
        public readonly int shotDirection;

        public AITrapDataDescription(RawNode node) : base(node)
        {
            shotDirection = node.GetInt("shot_direction", 0);
            shotPeriod = node.GetFloat("shot_period", 0);
            shotTime = node.GetFloat("shot_time", 0);
            rotationSpeed = node.GetFloat("rotation_speed", 0);
        }
    }
}
