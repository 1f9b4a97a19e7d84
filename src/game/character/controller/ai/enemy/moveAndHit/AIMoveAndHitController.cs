/*
 * Default AI controller made into a melee enemy by installing a move-and-hit phase built from the
 * config node.
 */
using Assets.game.character.controller.ai.common;
using TalteRel.common;

namespace Assets.game.character.controller.ai.enemy.moveAndHit
{
    public class AIMoveAndHitController : AIDefaultController
    {
        public AIMoveAndHitController(CharacterView characterView, RawNode node) : base(characterView, node)
        {
            phase = new AIMoveAndHitPhase(data, node);
        }
    }
}
