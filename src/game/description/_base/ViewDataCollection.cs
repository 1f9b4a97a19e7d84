using System.Collections;
using System.Collections.Generic;
using TalteRel.common;

namespace Assets.game.description._base {
    /// <summary>
    /// Records of one section, one per key of node. Each record is built by Factory the first
    /// time its key is read and kept; an unknown key is built from an uninitialised node, so it
    /// gives a record with default values (EffectData.init is false).
    /// </summary>
    public abstract class ViewDataCollection<T> : IEnumerable<KeyValuePair<string, T>> where T : ViewData {
        private readonly Dictionary<string, T> cache = new Dictionary<string, T>();

        protected ViewDataCollection(RawNode node) {
            this.node = node;
        }

        public RawNode node { get; private set; }

        protected abstract T Factory(string key);

        public T this[string key] {
            get {
                T item;
                if (!cache.TryGetValue(key, out item)) {
                    item = Factory(key);
                    item.id = key;
                    cache[key] = item;
                }
                return item;
            }
        }

        public bool Exist(string key) {
            return node.CheckKey(key);
        }

        public IEnumerator<KeyValuePair<string, T>> GetEnumerator() {
            foreach (var child in node.GetUnsortedCollection()) {
                yield return new KeyValuePair<string, T>(child.Key, this[child.Key]);
            }
        }

        IEnumerator IEnumerable.GetEnumerator() {
            return GetEnumerator();
        }
    }
}
