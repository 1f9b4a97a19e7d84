/*
 * A future that completes once the given AI action reports isDone. OnRun completes at once if the
 * action has already finished; otherwise it checks on every UPDATE loop tick.
 */
using Assets.game.character.controller.ai.common.actions;
using TalteRel.unityEngine.behaviour;
using TalteRel.unityEngine.loop;

namespace Assets.game.character.controller.ai.common.future {
	public class AIActionFuture : FutureBehaviour {
		readonly AIActionBase action;

		public AIActionFuture(AIActionBase action) {
			this.action = action;
		}

		void Update() {
			if(action.isDone) Complete();
		}

		#region Future
		protected override void OnRun() {
			if(action.isDone) { Complete(); return; }
			LoopOn(Loops.UPDATE, Update);
			Play();
		}

		protected override void OnComplete() {
		}
		#endregion
	}
}
