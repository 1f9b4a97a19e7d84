/*
 * Generic ordered inventory with a capacity, a currently equipped item and an optional special
 * item, serialized to nested dictionaries. Subclasses supply Equip, UnEquip and the add, remove,
 * destroy and full hooks; the public add, drop and destroy methods update the list, raise the
 * matching public event, then call the hook. When an add finds the inventory full, OnFullInventory
 * gets a chance to free a slot before capacity is checked again.
 */
using System;
using System.Collections.Generic;

namespace Assets.game.character.inventory
{
    public abstract class Inventory<T> : ISerialize where T : class, ISerialize
    {
        #region events
        public event Action<T> onAddItem;
        public abstract void OnAddItem(T item, int idx);

        public event Action<T> onDropItem;
        public abstract void OnRemoveItem(T item);

        public event Action<T> onDestroyItem;
        public abstract void OnDestroyItem(T item);

        public event Action<T> onEquipItem;
        public abstract void Equip(T item);

        public event Action<T> onUnEquipItem;
        public abstract void UnEquip();
        #endregion

        /// <summary>
        /// Public and mutable, so callers can change it without any events firing.
        /// </summary>
        public List<T> collection = new List<T>();
        public T current { get; protected set; }
        public T special { get; protected set; }
        public int count { get { return collection.Count; } }

        public int startCapacity { get; private set; }
        public int additionCapacity { get; set; }

        protected Inventory(int startCapacity)
        {
            this.startCapacity = startCapacity;
        }

        /// <summary>
        /// The special item takes precedence over the current one.
        /// </summary>
        public T GetCurrentOrSpecial()
        {
            if (special == null && current == null) return null;
            return special ?? current;
        }

        public void SetSpecialItem(T specialItem)
        {
            special = specialItem;
        }

        public bool IsLast(T item)
        {
            if (collection.Count == 0) return false;
            // Compares by reference with the last element; false for an empty inventory.
            return collection[collection.Count - 1] == item;
        }

        public bool CanAdd()
        {
            // Capacity is the sum of both fields. Example: start 3 and addition 1 allow four
            // items.
            return collection.Count < (startCapacity + additionCapacity);
        }

        protected abstract void OnFullInventory(T item);

        public bool AddItem(T item, int idx = -1)
        {
            // Gives the subclass a chance to make room; the second check decides whether the add
            // goes ahead.
            if (!CanAdd())
                this.OnFullInventory(item);

            if (CanAdd())
            {
                // -1 appends; any other index inserts there, and an index outside 0..count makes
                // List.Insert throw.
                if (idx != -1)
                    collection.Insert(idx, item);
                else
                    collection.Add(item);

                // The public event is raised before the OnAddItem hook, so subscribers see the
                // item before a subclass equips it.
                if (onAddItem != null)
                    onAddItem(item);

                OnAddItem(item, idx);

                return true;
            }

            return false;
        }

        public void DestroyItem(T item)
        {
            // Unequips first, so onUnEquipItem fires before the item leaves the collection.
            if (current == item)
                UnEquip();

            collection.Remove(item);

            if (onDestroyItem != null)
                onDestroyItem(item);

            OnDestroyItem(item);
        }

        public void DropItem(T item)
        {
            // Items not in the collection are ignored and no events fire.
            if (collection.Contains(item))
            {
                if (current == item)
                    UnEquip();

                collection.Remove(item);

                if (onDropItem != null)
                    onDropItem(item);

                OnRemoveItem(item);
            }
        }

        protected void CallEquip(T item)
        {
            if (onEquipItem != null)
                onEquipItem(item);
        }

        protected void CallUnEquip(T item)
        {
            if (onUnEquipItem != null)
                onUnEquipItem(item);
        }

        /// <summary>
        /// Removes every subscriber from all five events.
        /// </summary>
        public void ClearEvents()
        {
            onAddItem = null;
            onDropItem = null;
            onEquipItem = null;
            onUnEquipItem = null;
            onDestroyItem = null;
        }

        /// <summary>
        /// Produces start_capacity, addition_capacity and items, where items holds each item's own
        /// Serialize result in collection order.
        /// </summary>
        public virtual object Serialize()
        {
            var res = new Dictionary<string, object>
            {
                { "start_capacity", startCapacity },
                { "addition_capacity", additionCapacity }
            };

            var itemsList = new List<object>();
            foreach (var item in collection)
            {
                itemsList.Add(item.Serialize());
            }
            res.Add("items", itemsList);
            return res;
        }
    }
}
