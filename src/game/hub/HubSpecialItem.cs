/*
 * Generic shop item made from a prefab path, a type and a name id. It has an empty description,
 * sits on the high-object layer at order 150, and has a price of 0 unless a subclass such as
 * HubGambleItem overrides it.
 */
using Assets.game.common;
using Assets.game.util;
using UnityEngine;

namespace Assets.game.hub {
    class HubSpecialItem : ShopItemBase {
        public SpriteRenderer renderer { get; private set; }

        public HubSpecialItem(string prefab, string type, string nameTextId)
        {
            this.nameTextId = nameTextId;
            this.descriptionTextId = string.Empty;
            this.type = type;
            this.obj = Object.Instantiate(ResCache.objects.Load(prefab));
            this.renderer = this.obj.GetComponent<SpriteRenderer>();
            AddSelectMark();
            this.obj.SetLayerAndOrder(SpriteUtil.LAYER_HIGH_OBJECT, 150);
        }

        public override int GetPrice()
        {
            return 0;
        }

        /// <summary>
        /// Returns early when dropped is already set, so the instance is destroyed and base.Drop is
        /// called only when the flag is clear.
        /// </summary>
        public override void Drop()
        {
            if (this.dropped)
            {
                return;
            }

            Object.Destroy(this.obj);
            base.Drop();
        }
    }
}
