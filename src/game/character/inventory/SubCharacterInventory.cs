/*
 * Inventory of sub-characters in which the first item added while nothing is equipped becomes
 * current. Equip and UnEquip raise the base class equip events, and a full inventory drops the
 * equipped item to make room for the new one. Serialization adds the index of the current item.
 */
using Assets.game.character.model;
using System.Collections.Generic;

namespace Assets.game.character.inventory
{
    public class SubCharacterInventory : Inventory<SubCharacter>
    {
        public SubCharacterInventory(int startCapacity) : base(startCapacity)
        {
        }

        public override void OnAddItem(SubCharacter item, int idx)
        {
            // Together with OnFullInventory, adding to a full inventory drops the equipped item,
            // appends the new one and then equips it because current is null.
            if (current == null)
                Equip(item);
        }

        public override void OnRemoveItem(SubCharacter item)
        {
        }

        public override void OnDestroyItem(SubCharacter item)
        {
        }

        public override void Equip(SubCharacter item)
        {
            // Re-equipping the current item does nothing and raises no events.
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

        protected override void OnFullInventory(SubCharacter item)
        {
            // If nothing is equipped, DropItem(null) finds nothing, so no slot is freed and
            // AddItem returns false.
            DropItem(current);
        }

        public override object Serialize()
        {
            var res = (Dictionary<string, object>)base.Serialize();
            // IndexOf gives -1 when nothing is equipped.
            res.Add("current", collection.IndexOf(current));
            return res;
        }
    }
}
