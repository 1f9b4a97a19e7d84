/*
 * Sweeps the character's facing direction around at a fixed angular speed, starting from one of
 * the 45-degree steps.
 */
using Assets.game.character.controller.ai.common.aiData;
using UnityEngine;

namespace Assets.game.character.controller.ai.common.actions
{
    class AIRotateAction : AIActionBase
    {
        private readonly AIWorkObject data;
        private float currentDegreeDirection;
		private readonly float rotationSpeed;

		public AIRotateAction(AIWorkObject data, int shotDirection, float rotationSpeed)
        {
			this.rotationSpeed = rotationSpeed;
            this.data = data;
            // shotDirection picks a multiple of 45 degrees counted from the right; for example, 2
            // gives 90 degrees, pointing up.
            this.currentDegreeDirection = shotDirection * 45;
            this.data.currentDirection = Quaternion.Euler(0, 0, currentDegreeDirection) * Vector2.right;
			// A zero speed finishes at once; otherwise only Drop ends the action.
			if (Mathf.Approximately (rotationSpeed, 0)) {
				isDone = true;
			}
        }

        public override void Update()
        {
            currentDegreeDirection += rotationSpeed * Time.deltaTime;
            currentDegreeDirection %= 360;
            data.currentDirection = Quaternion.Euler(0, 0, currentDegreeDirection) * Vector2.right;
        }

        public override void OnLooseControl()
        {

        }

        public override void OnEnableControl()
        {

        }
    }
}
