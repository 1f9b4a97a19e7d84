/*
 * Special shop item of type "gamble" that uses the empty special prefab and a fixed price of 300.
 */
namespace Assets.game.hub {
    class HubGambleItem : HubSpecialItem {
        public HubGambleItem(string nameTextId) : base("prefab/shop/SpecialEmptyItem", "gamble", nameTextId)
        {
        }

        public override int GetPrice() {
            return 300;
        }
    }
}
