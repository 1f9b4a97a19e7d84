/*
 * Marks the A* graph cells under this object's BoxCollider2D as blocked or walkable. The update
 * region is built once, in the first Update in which both the collider and an active AstarPath
 * exist, from the collider bounds at that moment, so later movement does not shift it.
 * DisableCells and EnableCells do nothing before that.
 */
using Pathfinding;
using UnityEngine;

namespace Assets.game.component.pathfinding
{
    public class AvoidMovementZone : MonoBehaviour
    {
        private BoxCollider2D disableWalkCollider = null;
        private bool locked = false;
        public bool disableCellsOnEnableObject = false;
        public bool enableCellsOnDisableObject = false;
        private GraphUpdateObject gob;

        private void Awake()
        {
            disableWalkCollider = gameObject.GetComponent<BoxCollider2D>();
        }

        /// <summary>
        /// On the first enable gob is still null, so DisableCells does nothing here and the first
        /// Update applies it instead; later re-enables use the stored region.
        /// </summary>
        private void OnEnable()
        {
            if (disableCellsOnEnableObject) 
                DisableCells();
        }

        private void OnDisable()
        {
            if (enableCellsOnDisableObject) 
                EnableCells();
        }

        private void Update()
        {
            if (!locked && (disableWalkCollider != null) && (AstarPath.active != null)) {
                locked = true; // do only once
                gob = new GraphUpdateObject(disableWalkCollider.bounds);
                gob.modifyWalkability = true;

                if (disableCellsOnEnableObject)
                    DisableCells();
            }
        }

        public void DisableCells()
        {
            if (AstarPath.active == null || gob == null)
                return;
            
            gob.setWalkability = false;
            AstarPath.active.UpdateGraphs(gob);
        }

        public void EnableCells()
        {
            if (AstarPath.active == null || gob == null)
                return;

            gob.setWalkability = true;
            AstarPath.active.UpdateGraphs(gob);
        }
    }
}
