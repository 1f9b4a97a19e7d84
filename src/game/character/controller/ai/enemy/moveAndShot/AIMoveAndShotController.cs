/*
 * Default AI controller turned into a ranged enemy by installing a move-and-shoot phase built from
 * the config node.
 */
using Assets.game.character.controller.ai.common;
using TalteRel.common;

namespace Assets.game.character.controller.ai.enemy.moveAndShot
{
    public class AIMoveAndShotController : AIDefaultController
    {
        public AIMoveAndShotController(CharacterView characterView, RawNode node) : base(characterView, node)
        {
            phase = new AIMoveAndShotPhase(data, node);
        }
    }
}
