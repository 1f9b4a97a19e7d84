/*
 * Controller for the clown mannequin. It builds an AIWorkObject for its own view and runs
 * AIClownMannequinPhase on the AI_UPDATE loop, followed by the weapon update and the look
 * direction. Losing control pauses the loop and tells the phase; regaining control resumes both.
 */
using Assets.game.character.controller.ai.common;
using Assets.game.character.controller.ai.common.aiData;
using Assets.game.character.controller.ai.common.actions;
using TalteRel;
using TalteRel.common;
using TalteRel.unityEngine;
using TalteRel.unityEngine.behaviour;

namespace Assets.game.character.controller.ai.ally.clownMannequin
{
    public class AIClownMannequinController : AIControllerBase
    {
        protected AIPhaseBase phase;
        public AIClownMannequinController(CharacterView characterView, RawNode node) : base(characterView)
        {
            data = new AIWorkObject()
            {
                self = characterView
            };
            LoopOn(CustomLoops.AI_UPDATE, Update);
            Play();
            phase = new AIClownMannequinPhase(data, node);
        }

        private void Update()
        {
            // A dead mannequin drops its target and skips phase, weapon and facing updates.
            if (data.self.character.subCharacter.health.died)
            {
                data.target = null;
                return;
            }

            phase.Update();

            // The weapon and the render order update after the phase, so they use the direction
            // the phase's actions set this tick.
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
