using TalteRel.unityEngine._base;
using UnityEngine;

namespace Assets.game {
    /// <summary>
    /// Lets a plain GameObject be tracked as a droppable item; dropping it destroys the object.
    /// </summary>
    public class DroppableGameObject : DroppableItemBase {
        private readonly GameObject go;

        public DroppableGameObject(GameObject go) {
            this.go = go;
        }

        public override void Drop() {
            if (dropped) return;
            Object.Destroy(go);
            base.Drop();
        }
    }
}
