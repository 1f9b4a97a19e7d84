/*
 * Keeps data.target set to the nearest character with health on the opposing layer within
 * findRange. It searches once on construction and then every searchTick seconds. It clears a
 * target that moved out of range or died. Nothing here sets isDone.
 */
using Assets.game.character.controller.ai.common.aiData;
using UnityEngine;

namespace Assets.game.character.controller.ai.common.actions
{
    public class AISearchTargetAction : AIActionBase
    {
        private readonly AIWorkObject data;
        private readonly float findRange;
        private readonly float searchTick;
        /// <summary>
        /// Time since the last search, reset to zero when a search runs.
        /// </summary>
        private float findTickCounter;

        public AISearchTargetAction(AIWorkObject data,
            float findRange, float searchTick = 0.3f)
        {
            this.findRange = findRange;
            this.searchTick = searchTick;
            this.data = data;
            Search();
        }

        protected void Search()
        {
            int[] tags;
			// The ally layer looks only at the enemy layer and the enemy layer only at the ally
			// layer. Any other layer looks at both.
			switch (data.self.character.layer) {
			case Layers.ALLY_COLLIDER:
                    tags = new[]{Layers.ENEMY_COLLIDER};
					break;
			case Layers.ENEMY_COLLIDER:
                    tags = new[] {Layers.ALLY_COLLIDER};
					break;
				default:
                    tags = new[] {Layers.ALLY_COLLIDER, Layers.ENEMY_COLLIDER};
					break;
            }

            data.target = AIUtils.GetNearWithHealth(
                data.self.GetPosition(), findRange, tags);
        }

        public override void Update()
        {
            if (data.target != null)
            {
                // Clearing an out-of-range or dead target returns before the tick, so the next
                // search waits for a later frame.
                if (Vector2.Distance(data.self.GetPosition(), data.target.GetPosition()) > findRange ||
                    data.target.character.subCharacter.health.died)
                {
                    data.target = null;

                    return;
                }
            }

            findTickCounter += Time.deltaTime;
            // With the default tick of 0.3 seconds, the search repeats about three times a second.
            if (findTickCounter >= searchTick)
            {
                findTickCounter = 0;
                Search();
            }
        }

        public override void OnLooseControl()
        {

        }

        public override void OnEnableControl()
        {

        }
    }
}
