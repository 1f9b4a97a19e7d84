/*
 * Shop item built from ElixirData. It takes its name and description ids and its price from the
 * data, instantiates the elixir prefab through ResCache, adds the select mark, and places the
 * object on the high-object layer at order 150. Drop destroys the instance and hands off to
 * base.Drop, unless dropped is already set.
 */
using Assets.game.common;
using Assets.game.description.elixir;
using Assets.game.util;
using UnityEngine;

namespace Assets.game.hub {
    public class HubElixirView : ShopItemBase {
        public ElixirData elixirData { get; private set; }
        public SpriteRenderer renderer { get; private set; }

        public HubElixirView(ElixirData elixirData) {
            type = "elixir";
            this.elixirData = elixirData;
            this.nameTextId = elixirData.nameId;
            this.descriptionTextId = elixirData.descriptionId;
            this.obj = Object.Instantiate(ResCache.objects.Load(elixirData.prefab));
            this.renderer = obj.GetComponent<SpriteRenderer>();
            AddSelectMark();
            obj.SetLayerAndOrder(SpriteUtil.LAYER_HIGH_OBJECT, 150);
        }

        public override void Drop() {
            if (dropped) {
                return;
            }

            Object.Destroy(obj);
            base.Drop();
        }

        public override int GetPrice() {
            return elixirData.price;
        }
    }
}
