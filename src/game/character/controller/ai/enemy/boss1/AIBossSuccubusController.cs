/*
 * Drives the succubus boss through a cycle of phases that share one AIWorkObject and one
 * description parsed from the node. Each AI tick runs the current phase. When that phase reports
 * isDone, it is dropped and the next is built from currentPhase: 0 leads to the summon phase
 * (Phase2), 1 to Phase3 or Phase4 with even odds, and 2 back to Phase1. The weapon view and facing
 * are then updated as in the default controller.
 */
using Assets.game.character.controller.ai._base;
using Assets.game.character.controller.ai.common;
using Assets.game.character.controller.ai.common.aiData;
using TalteRel.common;
using static Assets.game.character.controller.ai.CustomLoops;

namespace Assets.game.character.controller.ai.enemy.boss1 {
	public class AIBossSuccubusController : AIControllerBase {
		AIPhaseBase phase;
		bool once;
		readonly AISuccubusDataDescription description;
		int currentPhase;

		public AIBossSuccubusController(CharacterView characterView, RawNode node) : base(characterView) {
			this.description = new AISuccubusDataDescription(node);

			this.data = new AIWorkObject() {
				self = characterView,
				walker = new AStartWalker(characterView.subCharacterView)
			};

			LoopOn(AI_UPDATE, Update);
			Play();
			phase = new AIBossSuccubusPhase1(this.data, this.description);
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

			if(phase.isDone) {
				phase.Drop();
				if(currentPhase == 0) {
					phase = new AIBossSuccubusPhase2(this.data, this.description);
					// On difficulty 0 currentPhase jumps to 2, so Phase1 follows the summon and
					// the boss only alternates between Phase1 and Phase2. On any other difficulty
					// it becomes 1, and Phase3 or Phase4 comes next.
					currentPhase = Player.gameDifficulty == 0 ? 2 : 1;
				} else if(currentPhase == 1) {
					if(util.RandomUtil.Check(0.5f))
						phase = new AIBossSuccubusPhase3(this.data, this.description);
					else
						phase = new AIBossSuccubusPhase4(this.data, this.description);
					currentPhase = 2;
				} else if(currentPhase == 2) {
					phase = new AIBossSuccubusPhase1(this.data, this.description);
					currentPhase = 0;
				}
			}
			if(this.characterView.subCharacterView.weaponView != null)
				this.characterView.subCharacterView.weaponView.Update();
			data.self.subCharacterView.SetRenderOrderAndLook(data.currentDirection, 0);
		}

		#region Bugfix
		protected override void OnLooseControl() {
			Pause();
			phase.OnLooseControl();
		}

		protected override void OnEnableControl() {
			Play();
			phase.OnEnableControl();
		}

		public override void Drop() {
			if(dropped) return;
			phase.Drop(); //drop last
			base.Drop();
		}
		#endregion
	}
}
