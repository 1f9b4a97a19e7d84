/*
 * Champion description extended with three values read from the node: the reset-target interval,
 * the time before self-destruction and the radius for resetting enemy targets.
 */
using Assets.game.character.controller.ai.enemy.champions;
using TalteRel.common;

namespace Assets.game.character.controller.ai.ally.clownMannequin
{
    internal class AIClownMannequinDataDescription : AIChampionDataDescription
    {
        public float resetTargetTimer;
        public float destroyTimer;
        public float resetTargetDistance;

        public AIClownMannequinDataDescription(RawNode node) : base(node)
        {
            resetTargetTimer = node.GetFloat("reset_target");
            destroyTimer = node.GetFloat("destroy");
            resetTargetDistance = node.GetFloat("reset_target_range");
        }
    }
}
