/*
 * Tracks live ammo objects in a set; each added one removes itself when its onDrop fires, and
 * Clear drops all of them.
 */
using System.Collections.Generic;
using Assets.game.shooting.ammo._base;
using TalteRel.unityEngine._base;

namespace Assets.game.manager {
    public static class AmmoManager {

        public static HashSet<AmmoBase> collection = new HashSet<AmmoBase>();

        public static void Add(AmmoBase ammo) {
            collection.Add(ammo);

            ammo.onDrop += AmmoDrop;
        }

        private static void AmmoDrop(IDroppableItem obj) {
            collection.Remove((AmmoBase) obj);
        }

        /// <summary>
        /// Unsubscribes before Drop so dropping does not call back into AmmoDrop; the set is
        /// emptied afterward.
        /// </summary>
        public static void Clear() {
            foreach (var ammoBase in new List<AmmoBase>(collection)) {
                ammoBase.onDrop -= AmmoDrop;
                ammoBase.Drop();
            }
            
            collection.Clear();
        }

    }
}
