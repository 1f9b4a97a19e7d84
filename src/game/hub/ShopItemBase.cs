/*
 * Base class for shop item views. A subclass assigns obj and then calls AddSelectMark, and this
 * class provides the world position, the selection toggle and the affordability check against
 * Player.hub.soulStones.
 */
using Assets.game.common;
using TalteRel.unityEngine._base;
using UnityEngine;

namespace Assets.game.hub
{
    ///gshop item base.
    public abstract class ShopItemBase : DroppableItemBase
    {
        ///gobj.
        protected GameObject obj;

        ///gs.
        private GameObject s;

        ///gtype.
        public string type { get; protected set; }

        ///gname text id.
        public string nameTextId { get; protected set; }

        ///gdescription text id.
        public string descriptionTextId { get; protected set; }

        ///gadd select mark.
        protected void AddSelectMark(string path = null)
        {
            s = Object.Instantiate(ResCache.objects.Load("prefab/map/consumables/elixir/Selected"));
            // A null or empty path attaches the mark to obj itself, and any other path attaches it
            // to that named child. Passing false keeps the mark's local transform relative to its
            // new parent.
            s.transform.SetParent(string.IsNullOrEmpty(path) ? obj.transform : obj.transform.Find(path), false);
        }

        ///gselect.
        public void Select(bool select)
        {
            // Only valid after AddSelectMark has run, because s is assigned there.
            s.SetActive(select);
        }

        ///gget position.
        public Vector2 GetPosition()
        {
            return obj.transform.position;
        }

        ///gset position.
        public void SetPosition(Vector2 pos)
        {
            obj.transform.position = pos;
        }

        public abstract int GetPrice();

        ///gcan buy.
        public bool CanBuy()
        {
            // Equal amounts pass: 50 stones against a price of 50 returns true.
            return Player.hub.soulStones >= GetPrice();
        }
    }
}
