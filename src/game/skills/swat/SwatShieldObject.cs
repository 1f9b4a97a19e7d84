/*
 * Spawns a directional shield object for a set time. The facing angle picks a shield prefab and
 * whether to mirror it, a charge bar on the object drains each frame, and a timer drops everything
 * when the time is up.
 */
using Pathfinding;
using UnityEngine;
using TalteRel.unityEngine;
using TalteRel.unityEngine.behaviour;
using Assets.game.common;
using Assets.game.common.ui.progressBar;
using Assets.game.component.destroy;
using Assets.game.util;
using TalteRel.common;

namespace Assets.game.skills.swat {
    class SwatShieldObject : ControlLoopBehaviour {
        private readonly GameObject go;
        private GameObjectProgressBar progressBar;
        private float elapsed;
        private float time;

        public SwatShieldObject(Vector2 direction, Vector2 position, float time) {
            this.time = time;
            // The signed angle from direction to right is folded into 0..360, measured
            // counterclockwise from +x. For example, up (0,1) gives -90 and then 90, and down
            // (0,-1) gives 90 and then 270.
            float angle = Vector2.SignedAngle(direction, Vector2.right);
            float convertedAngle = angle <= 0 ? -angle : 360 - angle;
            var consoleTuple = FindState((int) convertedAngle);
            // value1 is the prefab suffix, and value2 says whether to mirror the prefab on x.
            go = (GameObject.Instantiate(Resources.Load<GameObject>("prefab/characterSkill/Shield" + consoleTuple.value1)));
            if (consoleTuple.value2) {
                go.transform.localScale = new Vector3(-1f, 1f, 1f);
            }
            go.transform.position = position + (Vector2)direction.normalized * 0.2f;
            var sprites = go.transform.Find("S");
            // The sorting order comes from the object's final y. Only the S child itself is set,
            // because the recursive flag is left off.
            SpriteUtil.SetLayerAndOrder(sprites, SpriteUtil.LAYER_OBJECT, SpriteUtil.GetYOrder(go.transform.position.y));
            sprites.gameObject.layer = Layers.ALLY_BULLET_COLLIDER;
            progressBar = new GameObjectProgressBar("prefab/ui/ChargePB", CurrentCanvas.CanvasRect(), go);
            progressBar.Create();
            LoopOn(TalteRel.unityEngine.loop.Loops.UPDATE, Update);
            Play();
            Timer.Create(time, Drop, this, true);
        }

        void Update() {
            elapsed += Time.deltaTime;
            // Drains from 1 to 0 over time seconds; with time 4, the bar is at 0.75 after 1
            // second.
            progressBar.SetPosition(1f - (elapsed / time));
        }

        /// <summary>
        /// Maps every whole angle in 0..359 to one of eight sectors, and left-facing sectors reuse
        /// right-facing prefabs with the mirror flag. A boundary value goes to the earlier check,
        /// and 205..244 reaches the (7, true) branch because 245..295 is tested first. For example,
        /// 180 gives (0, true), 225 gives (7, true) and 300 gives (7, false).
        /// </summary>
        public Tuple<int,bool> FindState(int angle) {
            if (angle <= 25 || angle >= 335) {
                return new Tuple<int,bool>(0, false);
            } 
            if (angle >= 25 && angle <= 65) {
                return new Tuple<int,bool>(1, false);
            }
            if (angle >= 65 && angle <= 115) {
                return new Tuple<int,bool>(2, false);
            }
            if (angle >= 245 && angle <= 295) {
                return new Tuple<int,bool>(6, false);
            }
            if (angle >= 295 && angle <= 335) {
                return new Tuple<int,bool>(7, false);
            }
            if (angle >= 205 && angle <= 295) {
                return new Tuple<int ,bool> (7, true);
            }
            if (angle >= 155 && angle <= 205) {
                return new Tuple<int,bool>(0, true);
            }
            if (angle >= 115 && angle <= 155) {
                return new Tuple<int,bool>(1, true);
            }
            return null;
        }


        public override void Drop() {
            if (dropped) return;
            progressBar.Drop();
            UnityEngine.Object.Destroy(go);
            base.Drop();
        }
    }
}
