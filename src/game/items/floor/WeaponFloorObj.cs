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
            : base(FindItem(item => item.weaponId == weapon.weaponData.id), source, destination) {
            this.weapon = weapon;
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
