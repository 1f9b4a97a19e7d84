/*
 * Default AI controller turned into an animated-attack enemy by installing the move-stop-shoot
 * animation phase built from the config node.
 */
using Assets.game.character.controller.ai.common;
using TalteRel.common;

namespace Assets.game.character.controller.ai.enemy.moveStopShotAnimation
{
    public class AIMoveStopShotAnimationController : AIDefaultController
    {
        public AIMoveStopShotAnimationController(CharacterView characterView, RawNode node) : base(characterView, node)
        {
            phase = new AIMoveStopShotAnimationPhase(data, node);
        }
    }
}
