/*
 * Default AI controller for the fast champion that replaces the base phase with an
 * AIChampionFastPhase built from the same RawNode.
 */
using Assets.game.character.controller.ai.common;
using TalteRel.common;

namespace Assets.game.character.controller.ai.enemy.champions.fast {
    public class AIChampionFastController : AIDefaultController {
        public AIChampionFastController(CharacterView characterView, RawNode node) : base(characterView, node) {
            this.phase = new AIChampionFastPhase(this.data, node);
        }
    }
}
