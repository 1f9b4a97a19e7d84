/*
 * Final boss controller that runs the boss-three phases in the order and for the times listed in
 * its description, looping back to the start of the list. A state machine maps each phase number
 * to an enter handler, which builds the matching phase object with its timing, and a shared leave
 * handler, which drops the active phase. Each AI update forwards to the current phase, and once
 * that phase reports done the next entry of the schedule is set. The update also refreshes the
 * weapon view and the facing direction.
 */
using Assets.game.character.controller.ai._base;
using Assets.game.character.controller.ai.common;
using Assets.game.character.controller.ai.common.aiData;
using TalteRel.common;
using TalteRel.common.future;
using TalteRel.unityEngine.loop;

namespace Assets.game.character.controller.ai.enemy.boss3 {
    class AIFinalBossController : AIControllerBase{
        protected AIPhaseBase phase;
        /// <summary>
        /// False until the first live Update records the start location.
        /// </summary>
        private bool once;
        /// <summary>
        /// Index into phasesOrder and phasesTiming of the next phase to start.
        /// </summary>
        private int currentPhasePosition;
        private readonly AIBoss3DescriptionData description;

        public enum FinalBossPhase {
            None,
            Phase1,
            Phase2,
            Phase3,
            Phase4,
            Phase5
        };
        
        /// <summary>
        /// Starts in None, so the first SetState always enters a real phase.
        /// </summary>
        private readonly StateMachine<FinalBossPhase> phases = new StateMachine<FinalBossPhase>(FinalBossPhase.None);
        
        public AIFinalBossController(CharacterView characterView, RawNode node) : base(characterView) {
            this.phases.Add(FinalBossPhase.Phase1, this.OnEnterPhase1, this.OnLeavePhase);
            this.phases.Add(FinalBossPhase.Phase2, this.OnEnterPhase2, this.OnLeavePhase);
            this.phases.Add(FinalBossPhase.Phase3, this.OnEnterPhase3, this.OnLeavePhase);
            this.phases.Add(FinalBossPhase.Phase4, this.OnEnterPhase4, this.OnLeavePhase);
            this.phases.Add(FinalBossPhase.Phase5, this.OnEnterPhase5, this.OnLeavePhase);

            // data and description must exist before SetNewPhase, because each phase constructor
            // reads both.
            this.data = new AIWorkObject {
                self = characterView,
                walker = new AStartWalker(characterView.subCharacterView)
            };
            this.description = new AIBoss3DescriptionData(node);
            this.LoopOn(CustomLoops.AI_UPDATE, this.Update);
            this.Play();
            // Starts the first scheduled phase right away, so phase is set before the first Update
            // runs.
            this.SetNewPhase();
        }

        private void SetNewPhase() {
            // With phasesOrder [1, 3, 4] and phasesTiming [10, 6, 8], phase 1 gets 10, phase 3
            // gets 6, phase 4 gets 8, and then the schedule wraps back to phase 1.
            int phaseType = this.description.phasesOrder[this.currentPhasePosition];
            float timing = this.description.phasesTiming[this.currentPhasePosition];
            // A value outside 1 to 5 sets no state. The old phase stays done, so the next Update
            // calls SetNewPhase again and moves one step further.
            if (phaseType == 1) {
                this.phases.SetState(FinalBossPhase.Phase1, timing);
            } else if (phaseType == 2) {
                this.phases.SetState(FinalBossPhase.Phase2, timing);
            } else if (phaseType == 3) {
                this.phases.SetState(FinalBossPhase.Phase3, timing);
            } else if (phaseType == 4) {
                this.phases.SetState(FinalBossPhase.Phase4, timing);
            } else if (phaseType == 5) {
                this.phases.SetState(FinalBossPhase.Phase5, timing);
            }
            this.currentPhasePosition++;
            // Wraps to 0 after the last entry, so the schedule repeats for as long as the boss
            // lives.
            if (this.currentPhasePosition == this.description.phasesOrder.Length) {
                this.currentPhasePosition = 0;
            }
        }
        
        private void Update() {
            // A dead boss clears its target and runs no phase logic.
            if (this.data.self.character.subCharacter.health.died) {
                this.data.target = null;
                return;
            }
            if (!this.once) {
                // startLocation is taken on the first living Update, not in the constructor.
                this.data.startLocation = this.data.self.GetPosition();
                this.once = true;
            }
            this.phase.Update();
            // A finished phase is replaced at once, and the rest of this tick is skipped.
            if (this.phase.isDone) {
                this.SetNewPhase();
                return;
            }
            // The weapon view is updated by hand on each tick while a phase is running.
            if (this.characterView.subCharacterView.weaponView != null) {
                this.characterView.subCharacterView.weaponView.Update();
            }


            this.data.self.subCharacterView.SetRenderOrderAndLook(this.data.currentDirection);
        }

        private IFuture OnLeavePhase() {
            // Drops whichever phase is active, so its service actions and timers belong to nothing
            // once it is left.
            this.phase.Drop();
            return null;
        }

        private void OnEnterPhase5(object obj) {
            // The state argument is the timing from phasesTiming, boxed as object by SetState and
            // cast back to float here.
            this.phase = new AIBoss3Phase4And5(this.data, this.description, true, (float)obj);
        }

        private void OnEnterPhase4(object obj) {
            this.phase = new AIBoss3Phase4And5(this.data, this.description, false, (float)obj);
        }

        private void OnEnterPhase3(object obj) {
            this.phase = new AIBoss3Phase3(this.data, this.description, (float)obj);
        }

        private void OnEnterPhase2(object obj) {
            this.phase = new AIBoss3Phase2(this.data, this.description, (float)obj);
        }
        
        private void OnEnterPhase1(object obj) {
            this.phase = new AIBoss3Phase1(this.data, this.description,  (float)obj);
        }

        protected override void OnLooseControl() {
        }

        protected override void OnEnableControl() {
        }

        public override void Drop() {
            if (this.dropped) {
                return;
            }

            // The active phase is dropped before the base controller is dropped.
            this.phase.Drop();
            
            base.Drop();
        }
    }
}
