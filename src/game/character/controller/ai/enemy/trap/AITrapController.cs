/*
 * Controls a stationary trap without the default controller. It builds a work object holding only
 * the character view, creates a trap phase and runs Update on the AI update loop. Update skips
 * dead traps and otherwise updates the phase, the weapon view and the render order and facing.
 * Losing control calls Pause and passes the event to the phase, regaining it calls Play and does
 * the same, and Drop drops the phase before the base.
 */
using Assets.game.character.controller.ai.common;
using Assets.game.character.controller.ai.common.aiData;
using Assets.game.character.controller.ai.common.future;
using TalteRel.common;
using TalteRel.common.future;
using TalteRel.unityEngine.utils;

namespace Assets.game.character.controller.ai.enemy.trap
{
    internal class AITrapController : AIControllerBase
    {
        private readonly AITrapPhase phase;

        public AITrapController(CharacterView characterView, RawNode node) : base(characterView)
        {
            data = new AIWorkObject
            {
                self = characterView,
            };
            phase = new AITrapPhase(data, node);

            LoopOn(CustomLoops.AI_UPDATE, Update);
            Play();
        }

        private void Update()
        {
            if (data.self.character.subCharacter.health.died)
            {
                return;
            }

            phase.Update();
            characterView.subCharacterView.weaponView.Update();
            data.self.subCharacterView.SetRenderOrderAndLook(data.currentDirection);
        }

        protected override void OnLooseControl()
        {
            Pause();
            phase.OnLooseControl();
        }

        protected override void OnEnableControl()
        {
            Play();
            phase.OnEnableControl();
        }

        public override void Drop()
        {
            if (dropped)
            {
                return;
            }

            phase.Drop();
            base.Drop();
        }
    }
}
