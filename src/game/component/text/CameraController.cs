using Assets.game.character;
using Assets.game.common;
using TalteRel.unityEngine.loop;
using TalteRel.unityEngine.transit;
using UnityEngine;

namespace Assets.game.component.text {
    /// <summary>
    /// The level camera built from its prefab. It follows the character; with the floating camera
    /// setting it leans a quarter of the way toward the crosshair.
    /// </summary>
    public class CameraController {
        private const float FLOATING_PART = 0.25f;

        private readonly GameObject go;
        private readonly LoopTransit loopTransit = new LoopTransit();
        private CharacterView characterView;

        public CameraController(string prefab) {
            go = Object.Instantiate(Resources.Load<GameObject>(prefab));
            loopTransit.LoopOn(Loops.LATE_UPDATE, LateUpdate);
        }

        public void SetCharacter(CharacterView characterView) {
            this.characterView = characterView;
            LateUpdate();
        }

        private void LateUpdate() {
            if (characterView == null || characterView.dropped) return;
            Vector2 target = characterView.GetPosition();
            if (GameSettings.floatingCamera) {
                target += (CursorHelper.crosshairPoint - target) * FLOATING_PART;
            }
            go.transform.position = new Vector3(target.x, target.y, go.transform.position.z);
        }

        public void Drop() {
            loopTransit.Drop();
            characterView = null;
            Object.Destroy(go);
        }
    }
}
