/*
 * Keeps the set of droppable items, chests among them, that are still on the map and raises onAdd
 * and onRemove so listeners can follow them.
 */
using TalteRel.unityEngine._base;
using System;
using System.Collections.Generic;

namespace Assets.game.manager
{
    public static class DroppableObjectManager
    {
        private static readonly HashSet<IDroppableItem> collection = new HashSet<IDroppableItem>();

        public static event Action<IDroppableItem> onAdd;
        public static event Action<IDroppableItem> onRemove;

        public static void Add(IDroppableItem droppable)
        {
            // Items already dropped are ignored.
            if (droppable.dropped)
            {
                return;
            }
            
            collection.Add(droppable);
            droppable.onDrop += Drop;
            onAdd?.Invoke(droppable);
        }
        
        private static void Drop(IDroppableItem droppable)
        {
            collection.Remove(droppable);
            onRemove?.Invoke(droppable);
        }

        public static void Clear()
        {
            foreach (IDroppableItem droppableItem in new List<IDroppableItem>(collection))
            {
                // Unsubscribing before Drop keeps the Drop handler from running, so onRemove is
                // raised exactly once, here.
                droppableItem.onDrop -= Drop;
                droppableItem.Drop();
                onRemove?.Invoke(droppableItem);
            }

            collection.Clear();
        }
    }
}
