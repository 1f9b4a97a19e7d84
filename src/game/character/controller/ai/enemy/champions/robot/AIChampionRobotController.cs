/*
 * Default AI controller for the robot champion; it only installs a robot champion phase built from
 * the same config node.
 */
using Assets.game.character.controller.ai.common;
using TalteRel.common;

namespace Assets.game.character.controller.ai.enemy.champions.robot
{
    public class AIChampionRobotController : AIDefaultController
    {
        public AIChampionRobotController(CharacterView characterView, RawNode node) : base(characterView, node)
        {
            phase = new AIChampionRobotPhase(data, node);
        }
    }
}
