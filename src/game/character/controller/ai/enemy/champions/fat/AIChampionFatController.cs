/*
 * Default AI controller for the fat champion that replaces the base phase with an
 * AIChampionFatPhase built from the same RawNode.
 */
using Assets.game.character.controller.ai.common;
using TalteRel.common;

namespace Assets.game.character.controller.ai.enemy.champions.fat {
    public class AIChampionFatController : AIDefaultController {
        public AIChampionFatController(CharacterView characterView, RawNode node) : base(characterView, node) {
            this.phase = new AIChampionFatPhase(this.data, node);
        }
    }
}
