using System;
using System.Collections.Generic;
using TalteRel.common.pool;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Assets.game.common.pool {
    /// <summary>
    /// Reuses GameObjects made by the factory: Take hands out a free one or makes a new one,
    /// ReturnObj gives it back.
    /// </summary>
    public class GameObjectPool : IObjectPool {
        private readonly Stack<GameObject> free = new Stack<GameObject>();
        private Func<GameObject> factory;

        public int takenCount { get; private set; }

        public void SetFactory(Func<GameObject> factory) {
            this.factory = factory;
        }

        public GameObject Take() {
            takenCount++;
            return free.Count > 0 ? free.Pop() : factory();
        }

        public void ReturnObj(object obj) {
            takenCount--;
            free.Push((GameObject) obj);
        }

        /// <summary>
        /// Destroys the free objects; objects still taken stay out until returned.
        /// </summary>
        public void Clear() {
            while (free.Count > 0) {
                Object.Destroy(free.Pop());
            }
        }
    }
}
