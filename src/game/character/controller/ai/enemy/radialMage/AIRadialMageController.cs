/*
 * Default AI controller turned into a radial mage by installing the matching phase built from the
 * config node.
 */
using Assets.game.character.controller.ai.common;
using TalteRel.common;

namespace Assets.game.character.controller.ai.enemy.radialMage
{
    public class AIRadialMageController : AIDefaultController
    {
        public AIRadialMageController(CharacterView characterView, RawNode node) : base(characterView, node)
        {
            phase = new AIRadialMagePhase(data, node);
        }
    }
}
