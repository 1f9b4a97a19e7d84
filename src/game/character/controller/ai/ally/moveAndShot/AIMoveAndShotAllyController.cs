/*
 * Ally controller that reuses AIDefaultController and swaps in AIMoveAndShotAllyPhase, built from
 * the same node.
 */
using Assets.game.character.controller.ai.common;
using Assets.game.character.controller.ai.common.aiData;
using TalteRel.common;

namespace Assets.game.character.controller.ai.ally.moveAndShot
{
    public class AIMoveAndShotAllyController : AIDefaultController
    {
        public AIMoveAndShotAllyController(CharacterView characterView, RawNode node) : base(characterView, node)
        {
            phase = new AIMoveAndShotAllyPhase(data, node);
        }
    }
}
