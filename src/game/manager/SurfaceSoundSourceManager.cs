/*
 * Keeps a static set of dynamic surface sound sources so callers can ask how far the nearest one
 * of a surface type is. Each added source's onDrop event removes it from the set when the source
 * drops itself.
 */
namespace Assets.game.manager {
    using Assets.game.effect.surface;
    using TalteRel.unityEngine._base;
    using System.Collections.Generic;
    using UnityEngine;

    public static class SurfaceSoundSourceManager {
        private static readonly HashSet<DynamicSurfaceSoundSource> collection = new HashSet<DynamicSurfaceSoundSource>();

        public static void Add(DynamicSurfaceSoundSource droppable) {
            // Adding the same source twice keeps one set entry but subscribes Drop twice.
            collection.Add(droppable);
            droppable.onDrop += Drop;
        }

        public static float GetDistanceToNear(string surfaceType, Vector2 currentPosition) {
            // Returns float.MaxValue when no source has exactly the given surface type string.
            var distance = float.MaxValue;
            foreach (var dynamicSurfaceSoundSource in collection) {
                if (dynamicSurfaceSoundSource.surfaceType == surfaceType) {
                    var current = Vector2.Distance(currentPosition, dynamicSurfaceSoundSource.position);
                    distance = Mathf.Min(current, distance);
                }
            }
            return distance;
        }

        private static void Drop(IDroppableItem droppable) => collection.Remove((DynamicSurfaceSoundSource)droppable);

        public static void Clear() {
            // Unsubscribing before Drop stops the handler from removing from the set while it is
            // being emptied; the copy keeps the enumeration valid either way.
            foreach (var droppable in new List<DynamicSurfaceSoundSource>(collection)) {
                droppable.onDrop -= Drop;
                droppable.Drop();
            }
            collection.Clear();
        }
    }
}
