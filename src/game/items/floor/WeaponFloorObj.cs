using Assets.game.character.model;
using Assets.game.description;
using Assets.game.description.items;
using Assets.game.items.floor._base;
using Assets.game.shooting.model;
using UnityEngine;

namespace Assets.game.items.floor {
    /// <summary>
    /// A weapon on the floor, new from its item or one a character dropped (with its ammo).
    /// </summary>
    public class WeaponFloorObj : FloorObjBase {
        public Weapon weapon { get; private set; }

        public WeaponFloorObj(ItemData itemData, Vector2 source, Vector2 destination)
            : base(itemData, source, destination) {
            weapon = new Weapon(DataRepo.weaponCollection[itemData.weaponId]);
        }

        public WeaponFloorObj(Weapon weapon, Vector2 source, Vector2 destination)
            : base(FindItem(weapon), source, destination) {
            this.weapon = weapon;
        }

        private static ItemData FindItem(Weapon weapon) {
            foreach (var kv in DataRepo.itemCollection) {
                if (kv.Value.weaponId == weapon.weaponData.id) return kv.Value;
            }
            return null;
        }

        /// <summary>
        /// A weapon the character already carries does not drop again.
        /// </summary>
        public override bool CanDrop(Character character) {
            return !character.weapons.Exist(weapon.weaponData.id);
        }

        /// <summary>
        /// A full inventory drops the current weapon to make room.
        /// </summary>
        public override bool Pickup(Character character) {
            return character.weapons.AddItem(weapon);
        }
    }
}
