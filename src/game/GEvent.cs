using System;
using System.Collections.Generic;
using System.Threading;
using TalteRel.unityEngine._base;

namespace Assets.game {
    /// <summary>
    /// Global events by string category. Call passes its argument to every listener attached to
    /// the category, in the order attached. A listener attached with an owner is detached when the
    /// owner is dropped.
    /// </summary>
    public static class GEvent {
        private static readonly Dictionary<string, List<Action<object>>> listeners = new Dictionary<string, List<Action<object>>>();
        private static int lastCategory;

        /// <summary>
        /// A new category string each call.
        /// </summary>
        public static string GetUniqueCategory() {
            return "GEVENT_" + Interlocked.Increment(ref lastCategory);
        }

        public static void Attach(string category, Action<object> method, IDroppableItem owner = null) {
            List<Action<object>> list;

            if (!listeners.TryGetValue(category, out list)) {
                list = new List<Action<object>>();
                listeners.Add(category, list);
            }

            list.Add(method);

            if (owner != null) {
                owner.onDrop += item => Detach(category, method);
            }
        }

        public static void Detach(string category, Action<object> method) {
            List<Action<object>> list;

            if (listeners.TryGetValue(category, out list)) {
                list.Remove(method);
            }
        }

        /// <summary>
        /// A listener detached by an earlier one during the same call is not called.
        /// </summary>
        public static void Call(string category, object obj = null) {
            List<Action<object>> list;

            if (!listeners.TryGetValue(category, out list)) {
                return;
            }

            foreach (Action<object> method in list.ToArray()) {
                if (list.Contains(method)) {
                    method(obj);
                }
            }
        }
    }
}
