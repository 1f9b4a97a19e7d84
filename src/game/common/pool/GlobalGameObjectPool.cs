using System.Collections.Generic;

namespace Assets.game.common.pool {
    /// <summary>
    /// Pools shared by name across the section.
    /// </summary>
    public static class GlobalGameObjectPool {
        public static readonly Dictionary<string, GameObjectPool> pools = new Dictionary<string, GameObjectPool>();

        public static void AddPool(string name, GameObjectPool pool) {
            pools.Add(name, pool);
        }

        public static bool Exist(string name) {
            return pools.ContainsKey(name);
        }

        public static GameObjectPool GetPool(string name) {
            return pools[name];
        }

        /// <summary>
        /// Empties every pool and removes the pools whose objects have all come back; a pool with
        /// objects still out stays until a later Clear.
        /// </summary>
        public static void Clear() {
            foreach (var name in new List<string>(pools.Keys)) {
                var pool = pools[name];
                pool.Clear();
                if (pool.takenCount <= 0) pools.Remove(name);
            }
        }
    }
}
