/*
 * Teleports the character next to its target with a fade. The constructor calls Control(false,
 * "teleport") and starts TeleportRoutine at once, so the action runs without Update. The routine
 * turns the colliders off, fades the sprite out over one second, moves to a random position around
 * the target, spawns a marker effect and fades back in over half a second. The completion listener
 * restores control, sprite colour and colliders, then marks the action done.
 */
using TalteRel.common.future;
using System.Collections.Generic;
using Assets.game.character.controller.ai.common.aiData;
using Assets.game.future;
using Assets.game.util;
using TalteRel.unityEngine.utils;

namespace Assets.game.character.controller.ai.common.actions
{
    public class AITeleportAction : AIActionBase
    {
        private AIWorkObject data;
        private float tileDistance;
        private IFuture future;

        public AITeleportAction(AIWorkObject data, float tileDistance = 1)
        {
            this.data = data;
            this.tileDistance = tileDistance;
            data.self.controller.Control(false, "teleport");
            future = FutureUtils.Coroutine(TeleportRoutine)
                .Run()
                .AddListener(f =>
                {
                    data.self.controller.Control(true, "teleport");
                    data.self.subCharacterView.bodySpriteRenderer.color = UnityEngine.Color.white;
                    Spirit(false);
                    // A character that died during the teleport has its body collider object
                    // turned off again after Spirit(false) enabled it.
                    if (data.self.character.subCharacter.health.died)
                        data.self.subCharacterView.bodyColliderObj.SetActive(false);
                    isDone = true;
                });
        }

        private void Spirit(bool enable)
        {
            data.self.subCharacterView.collider.enabled = !enable;
            data.self.subCharacterView.bodyColliderObj.SetActive(!enable);
        }

        private IEnumerator<IFuture> TeleportRoutine()
        {
            // Without a target, the routine ends at once, and the listener still restores control
            // and finishes the action.
            if (data.target == null)
                yield break;

            Spirit(true);
            yield return new SpriteAlphaFuture(
                data.self.subCharacterView.bodySpriteRenderer,
                1, 0, 1).Run();

            var positions =
                AIUtils.GetPositionsAround(data.target.GetPosition(), tileDistance);
            // With no positions returned around the target, the character stays where it is.
            var pos = positions.Count == 0 ? 
                data.self.GetPosition() : positions[UnityEngine.Random.Range(0, positions.Count)];
            data.self.SetPosition(pos);
            FXUtil.Create("prefab/FX/mark",
                1f, pos, SpriteUtil.LAYER_TILE, 100, null);
            yield return new SpriteAlphaFuture(
                data.self.subCharacterView.bodySpriteRenderer,
                0, 1, 0.5f).Run();
        }

        public override void Update()
        {

        }

        public override void OnLooseControl()
        {

        }

        public override void OnEnableControl()
        {

        }

        public override void Drop()
        {
            if (dropped)
                return;
            future.Cancel();
            base.Drop();
        }
    }
}
