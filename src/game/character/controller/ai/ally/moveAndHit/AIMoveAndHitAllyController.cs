/*
 * Ally controller that reuses AIDefaultController and swaps in AIMoveAndHitAllyPhase, built from
 * the same node and work data.
 */
using Assets.game.character.controller.ai.common;
using Assets.game.character.controller.ai.common.aiData;
using Assets.game.character.controller.ai.enemy.moveAndHit;
using TalteRel.common;

namespace Assets.game.character.controller.ai.ally.moveAndHit
{
    class AIMoveAndHitAllyController : AIDefaultController
    {
        public AIMoveAndHitAllyController(CharacterView characterView, RawNode node) : base(characterView, node)
        {
            phase = new AIMoveAndHitAllyPhase(data, node);
        }
    }
}
