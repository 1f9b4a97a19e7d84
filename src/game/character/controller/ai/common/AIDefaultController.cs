/*
 * Runs one AI phase per AI_UPDATE tick for a character. The constructor builds the shared
 * AIWorkObject with the character and an AStartWalker, hooks Update onto the loop and starts it.
 * While the character is dead, each tick only clears the target. Otherwise the tick forwards to
 * the phase held in the phase field, updates the weapon view and turns the character toward
 * data.currentDirection.
 */
using Assets.game.character.controller.ai.common.aiData;
using Assets.game.character.controller.ai._base;
using TalteRel.common;

namespace Assets.game.character.controller.ai.common {
	public class AIDefaultController : AIControllerBase {
		protected AIPhaseBase phase;
		bool once;

		public AIDefaultController(CharacterView characterView, RawNode node) : base(characterView) {
			this.data = new AIWorkObject() {
				self = characterView,
				walker = new AStartWalker(characterView.subCharacterView)
			};

			LoopOn(CustomLoops.AI_UPDATE, Update);
			Play();
		}

		private void Update() {
			if(data.self.character.subCharacter.health.died) {
				data.target = null;
				return;
			}

			// The start location is taken on the first live tick, not in the constructor, and it
			// is never refreshed afterwards.
			if(!once) {
				data.startLocation = data.self.GetPosition();
				once = true;
			}

			phase.Update();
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
