/*
 * A future that, once run, checks the shared AIWorkObject on every UPDATE tick and completes when
 * a target is set. Unlike AIActionFuture, it makes no check before the first tick.
 */
using Assets.game.character.controller.ai.common.aiData;
using TalteRel.unityEngine.behaviour;
using TalteRel.unityEngine.loop;

namespace Assets.game.character.controller.ai.common.future {
	internal class AIWaitTargetFuture : FutureBehaviour {
		readonly AIWorkObject data;

		public AIWaitTargetFuture(AIWorkObject data) {
			this.data = data;
		}

		#region Future
		protected override void OnRun() {
			LoopOn(Loops.UPDATE, Update);
			Play();
		}

		private void Update() {
			if(data.target != null) Complete();
		}

		protected override void OnComplete() {
		}
		#endregion
	}
}
