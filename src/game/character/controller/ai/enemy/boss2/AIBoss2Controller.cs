/*
 * Drives the second boss through phases on the AI update loop. On difficulty 0 it starts at once
 * with AIBoss2SimplePhase. On other difficulties a Timer created with 3 first builds
 * AIBoss2Phase1(15) and only then starts the loop, so phase stays null until it fires, which is
 * why the control and Drop overrides check it. Each finished phase is followed according to
 * currentPhase: 0 → Phase2, 1 → Phase1(10), 2 → Phase3, 3 → Phase1(15), then back to 0.
 */
using Assets.game.character.controller.ai._base;
using Assets.game.character.controller.ai.common;
using Assets.game.character.controller.ai.common.aiData;
using TalteRel.common;
using TalteRel.unityEngine;
using static Assets.game.character.controller.ai.CustomLoops;

namespace Assets.game.character.controller.ai.enemy.boss2 {
	public class AIBoss2Controller : AIControllerBase {
		AIBoss2DataDescription description;
		AIPhaseBase phase;
		bool once;
		int currentPhase;

		public AIBoss2Controller(CharacterView characterView, RawNode node) : base(characterView) {
			this.description = new AIBoss2DataDescription(node);

			this.data = new AIWorkObject() {
				self = characterView,
				walker = new AStartWalker(characterView.subCharacterView)
			};

			// The timer calls this local function, which sets phase before starting the loop so
			// Update never meets a null phase.
			void phase3() {
				phase = new AIBoss2Phase1(this.data, this.description, 15);
				LoopOn(AI_UPDATE, Update);
				Play();
			}

			if(Player.gameDifficulty == 0) {
				phase = new AIBoss2SimplePhase(this.data, this.description);
				LoopOn(AI_UPDATE, Update);
				Play();
			} else {
				Timer.Create(3, () => phase3(), this, true);
			}
		}

		private void Update() {
			if(data.self.character.subCharacter.health.died) {
				data.target = null;
				return;
			}

			if(!once) {
				data.startLocation = data.self.GetPosition();
				once = true;
			}
			phase.Update();

			// currentPhase starts at 0, so the simple phase on difficulty 0 is also followed by
			// Phase2 and then joins the same cycle.
			if(phase.isDone) {
				phase.Drop();
				if(currentPhase == 0) {
					phase = new AIBoss2Phase2(this.data, this.description);
					currentPhase = 1;
				} else if(currentPhase == 1) {
					phase = new AIBoss2Phase1(this.data, this.description, 10);
					currentPhase = 2;
				} else if(currentPhase == 2) {
					phase = new AIBoss2Phase3(this.data, this.description);
					currentPhase = 3;
				} else if(currentPhase == 3) {
					phase = new AIBoss2Phase1(this.data, this.description, 15);
					currentPhase = 0;
				}
			}
			if(characterView.subCharacterView.weaponView != null)
				characterView.subCharacterView.weaponView.Update();
			data.self.subCharacterView.SetRenderOrderAndLook(data.currentDirection, 0);
		}

		#region Bugfix
		protected override void OnLooseControl() {
			Pause();
			if(phase != null) phase.OnLooseControl();
		}

		protected override void OnEnableControl() {
			Play();
			if(phase != null) phase.OnEnableControl();
		}

		public override void Drop() {
			if(dropped) return;
			if(phase != null) phase.Drop();
			base.Drop();
		}
		#endregion
	}
}
