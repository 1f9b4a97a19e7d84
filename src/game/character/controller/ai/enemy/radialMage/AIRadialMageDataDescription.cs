/*
 * Reads radial mage settings on top of the shared AI settings: how many marks to place (default
 * 0), the distance range for them, and the explosion id (default empty).
 */
using Assets.game.character.controller.ai.common.aiData;
using TalteRel.common;

namespace Assets.game.character.controller.ai.enemy.radialMage
{
    public class AIRadialMageDataDescription : AIWorkObjectDescription
    {
        public readonly int marksCount;
        public readonly float[] marksDistanceRange;
        public readonly string explosion;


        public AIRadialMageDataDescription(RawNode node) : base(node)
        {
            marksCount = node.GetInt("marks_count", 0);
            marksDistanceRange = node.GetFloatArray("marks_distance_range");
            explosion = node.GetString("explosion", string.Empty);
        }
    }
}
