/*
 * Each Cache maps a path to its asset and fills the entry on the first Load of that path. The
 * static Clear empties all four shared caches together, so the next Load of any path goes back to
 * Resources.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.game.common {
    /// <summary>
    /// Caches of loaded resources by path, so each asset is loaded from Resources once per section.
    /// </summary>
    public static class ResCache {
        public class Cache<T> where T : Object {
            private readonly Dictionary<string, T> items = new Dictionary<string, T>();

            public T Load(string path) {
                T item;
                // A path Resources cannot find stores null, so later calls return null from the
                // dictionary without trying to load again until Clear.
                if (!items.TryGetValue(path, out item)) {
                    item = Resources.Load<T>(path);
                    items[path] = item;
                }
                return item;
            }

            public void Clear() {
                items.Clear();
            }
        }

        public static readonly Cache<GameObject> ammo = new Cache<GameObject>();
        public static readonly Cache<AudioClip> audio = new Cache<AudioClip>();
        public static readonly Cache<GameObject> fx = new Cache<GameObject>();
        public static readonly Cache<GameObject> objects = new Cache<GameObject>();

        public static void Clear() {
            ammo.Clear();
            audio.Clear();
            fx.Clear();
            objects.Clear();
        }
    }
}
