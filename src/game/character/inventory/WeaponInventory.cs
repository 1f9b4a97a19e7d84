/*
 * Weapon inventory following the same rules as the sub-character one: the first weapon added while
 * nothing is equipped becomes current, a full inventory drops the equipped weapon to make room,
 * and serialization adds the current index. Exist checks whether any weapon has a given data id.
 */
using Assets.game.shooting.model;
using System.Collections.Generic;

namespace Assets.game.character.inventory
{
    public class WeaponInventory : Inventory<Weapon>
    {
        public WeaponInventory(int startCapacity)
            : base(startCapacity)
        {
        }

        public bool Exist(string key)
        {
            foreach (var weapon in collection)
            {
                // Matches on weaponData.id, so two weapon objects with the same id both count as
                // that key.
                if (weapon.weaponData.id == key)
                    return true;
            }
            return false;
        }

        public override void OnAddItem(Weapon item, int idx)
        {
            // Auto-equips only when nothing is equipped, including the replacement added after
            // OnFullInventory dropped the current weapon.
            if (current == null)
                Equip(item);
        }

        public override void OnRemoveItem(Weapon item)
        {
        }

        public override void OnDestroyItem(Weapon item)
        {
        }

        public override void Equip(Weapon item)
        {
            // Re-equipping the current weapon does nothing and raises no events.
            if (current == item) return;
            UnEquip();
            current = item;
            CallEquip(current);
        }

        public override void UnEquip()
        {
            if (current != null)
                CallUnEquip(current);

            current = null;
        }

        protected override void OnFullInventory(Weapon item)
        {
            // With no current weapon nothing is dropped, so AddItem on a full inventory returns
            // false.
            DropItem(current);
        }

        public override object Serialize()
        {
            var res = (Dictionary<string, object>)base.Serialize();
            // Stores -1 when no weapon is equipped.
            res.Add("current", collection.IndexOf(current));
            return res;
        }
    }
}
