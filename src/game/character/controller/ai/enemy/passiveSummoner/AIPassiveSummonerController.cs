/*
 * Default AI controller turned into a summoner by installing a passive summoner phase built from
 * the config node.
 */
using Assets.game.character.controller.ai.common;
using TalteRel.common;

namespace Assets.game.character.controller.ai.enemy.passiveSummoner
{
    public class AIPassiveSummonerController : AIDefaultController
    {
        public AIPassiveSummonerController(CharacterView characterView, RawNode node) : base(characterView, node)
        {
            phase = new AIPassiveSummonerPhase(data, node);
        }
    }
}
