/*
 * Ally controller that reuses AIDefaultController and swaps in AIMoveAndHitMeleeWeaponAllyPhase,
 * built from the same node.
 */
using Assets.game.character.controller.ai.common;
using Assets.game.character.controller.ai.common.aiData;
using TalteRel.common;

namespace Assets.game.character.controller.ai.ally.moveAndHitMeleeWeapon
{
    public class AIMoveAndHitMeleeWeaponAllyController : AIDefaultController
    {
        public AIMoveAndHitMeleeWeaponAllyController(CharacterView characterView, RawNode node) : base(characterView, node)
        {
            phase = new AIMoveAndHitMeleeWeaponAllyPhase(data, node);
        }
    }
}
