/*
 * Default AI controller turned into a move-stop-shoot enemy by installing the matching phase built
 * from the config node.
 */
using Assets.game.character.controller.ai.common;
using TalteRel.common;

namespace Assets.game.character.controller.ai.enemy.moveStopShot
{
    public class AIMoveStopShotController : AIDefaultController
    {
        public AIMoveStopShotController(CharacterView characterView, RawNode node) : base(characterView, node)
        {
            phase = new AIMoveStopShotPhase(data, node);
        }
    }
}
